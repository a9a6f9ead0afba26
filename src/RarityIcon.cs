/*
 * Serializable pair of an integer Width and an icon Sprite.
 */
using UnityEngine;

[System.Serializable]
public struct RarityIcon
{
    public int Width;
    public Sprite IconSprite;
}
