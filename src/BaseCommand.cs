/*
 * Gives commands positional access to their dispatch arguments. getParam wraps one element of the
 * command's data array in a CmdParam, and its converters cast or unbox that element to the type
 * the command expects.
 */
using UnityEngine;
using strange.extensions.command.impl;

public class BaseCommand : Command {

    [Inject]
    public ITrackService m_serviceTrack { get; set; }

    protected CmdParam getParam(int index) {
        // Arguments arrive as an object array in data. An index at or past its length throws
        // instead of returning a wrapper.
        var arr = data as object[];
        if (index >= arr.Length) {
            throw new System.Exception("Command param index out of range.");
        }
        return new CmdParam(arr[index]);
    }
}

public class CmdParam {
    object m_param = null;

    public CmdParam(object param) {
        this.m_param = param;
    }

    public int ToInt() {
        // These are unboxing casts, so the boxed value must have exactly this type. For example, a
        // boxed int read through ToLong or ToFloat throws InvalidCastException.
        return (int)m_param;
    }

    public long ToLong() {
        return (long)m_param;
    }

    public string ToStr() {
        return m_param as string;
    }

    public float ToFloat() {
        return (float)m_param;
    }

    public bool ToBoolean() {
        return (bool)m_param;
    }

    public double ToDouble() {
        return (double)m_param;
    }

    public T ToObj<T>() where T : class {
        if (m_param == null)
            return null;
        return m_param as T;
    }

    public T ToStruct<T>() where T : struct {
        return (T)m_param;
    }

    public object VALUE {
        get { return m_param; }
    }
}
