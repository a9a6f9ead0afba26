/*
 * Single-method contract for undoing a registration through UnRegister.
 */
using UnityEngine;

public interface IUnRegister
{
    void UnRegister();
}
