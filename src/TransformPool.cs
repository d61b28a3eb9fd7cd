/*
 * Serializable holder for an array of transforms, so the array can be edited in the inspector
 * wherever this type is a field.
 */
using UnityEngine;
using System;

[Serializable]
public class TransformPool
{
    public Transform[] mTransform;

    public TransformPool()
    {
    }
}
