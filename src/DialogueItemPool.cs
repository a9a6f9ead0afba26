/*
 * Pool of dialogue option items, where each new item is instantiated from the serialized _dialogue
 * prefab.
 */
using UnityEngine;

/// <summary>
/// 对话选项预制体对象池
/// </summary>
public class DialogueItemPool : MonoPool<DialogueItem>
{
    [SerializeField] DialogueItem _dialogue;

    protected override DialogueItem Product()
    {
        return Instantiate(_dialogue).GetComponent<DialogueItem>();
    }
}
