/*
 * Contract exposing one read-only integer value named Wight.
 */
using UnityEngine;

public interface IRandomWight
{ 
    int Wight { get; }
}
