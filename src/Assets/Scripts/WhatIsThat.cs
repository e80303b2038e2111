/*
 * Per-object data: published standard points, object type, and movability.
 */
using UnityEngine;
using EvklidFunctions;

public class WhatIsThat : MonoBehaviour
{
    public Vector[] standardPoints;
    public GetObjectType what = GetObjectType.any;
    public CanMove canMove = CanMove.yes;
}
