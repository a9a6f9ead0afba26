/*
 * Collects the TalentItem of each direct child into a stack at Start, in child order, so the last
 * child ends on top.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentItemManager : MonoBehaviour
{
    Stack<TalentItem> _items = new Stack<TalentItem>();

    private void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            _items.Push(transform.GetChild(i).GetComponent<TalentItem>());
        }
    }
}
