/*
 * Declares serializable UnityEvent subclasses for no argument, a bool, a float, an int, one
 * Transform and two Transforms, so that events of these shapes can be shown as fields in the Unity
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class VoidEvent : UnityEvent
{}
[System.Serializable]
public class BoolEvent : UnityEvent<bool>
{}
[System.Serializable]
public class FloatEvent : UnityEvent<float>
{}
[System.Serializable]
public class IntEvent : UnityEvent<int>
{}

[System.Serializable]
public class TransformEvent : UnityEvent<Transform>
{}
[System.Serializable]
public class TransformTransformEvent : UnityEvent<Transform, Transform>
{}
