/*
 * Serializable pairing of a talent id with its icon Sprite.
 */
using UnityEngine;

[System.Serializable]
public struct TalentIcon
{
    public int TalentId;
    public Sprite IconSprite;
}
