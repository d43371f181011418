/*
 * A serializable pair of a float and a ValueType telling whether it locks an x or z position or
 * target offset.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackConstraints{
    public enum ValueType
    {
        LockToPositionX,
        LockToPositionZ,
        LockToTargetOffsetX,
        LockToTargetOffsetZ,
    }

    public float value;
    public ValueType valueType;

    public TrackConstraints (float val, ValueType type)
    {
        value = val;
        valueType = type;
    }
}
