/*
 * Four movement directions: up, down, right and left, in that order.
 */
using UnityEngine;

public enum MoveDirection
{
    Up,
    Down,
    Right,
    Left
}
