// Stand-in for the jInput input-mapping package: jInput, which reads the engine's Input by the names in Mapper.
using System;
using UnityEngine;

public static class jInput
{
    public static bool GetKey(string name) => Input.GetKey(name);
    public static bool GetKeyDown(string name) => Input.GetKeyDown(name);
    public static bool GetKeyUp(string name) => Input.GetKeyUp(name);
    public static bool GetButton(string name) => Input.GetKey(name);
    public static bool GetButtonDown(string name) => Input.GetKeyDown(name);
    public static bool GetButtonUp(string name) => Input.GetKeyUp(name);

    /// <summary>
    /// A name ending in '+' or '-' reads that half of the engine axis named without the sign, as
    /// 0..1; any other name reads the engine axis of that name. Either way, when the axis reads
    /// 0, a held key or button of the whole name reads 1.
    /// </summary>
    public static float GetAxis(string name) => Read(name, Input.GetAxis);
    public static float GetAxisRaw(string name) => Read(name, Input.GetAxisRaw);

    static float Read(string name, Func<string, float> axis)
    {
        float v;
        if (name.EndsWith('+'))
            v = Mathf.Max(axis(name.Substring(0, name.Length - 1)), 0f);
        else if (name.EndsWith('-'))
            v = Mathf.Max(-axis(name.Substring(0, name.Length - 1)), 0f);
        else
            v = axis(name);
        return v != 0f ? v : Input.GetKey(name) ? 1f : 0f;
    }
}
