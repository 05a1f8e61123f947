using System;
using System.Reflection;

internal static class reflector
{
    private const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    internal static object CallMethodEx(Type type, object instance, BindingFlags? flags, string name, object[] args)
    {
        return (type ?? instance.GetType()).GetMethod(name, flags ?? AnyMember).Invoke(instance, args);
    }

    internal static object GetFieldEx(Type type, object instance, BindingFlags? flags, string name)
    {
        return (type ?? instance.GetType()).GetField(name, flags ?? AnyMember).GetValue(instance);
    }

    internal static object SetFieldEx(Type type, object instance, BindingFlags? flags, string name, object value)
    {
        (type ?? instance.GetType()).GetField(name, flags ?? AnyMember).SetValue(instance, value);
        return value;
    }

    internal static object GetPropertyEx(Type type, object instance, BindingFlags? flags, string name)
    {
        return (type ?? instance.GetType()).GetProperty(name, flags ?? AnyMember).GetValue(instance);
    }

    internal static object SetPropertyEx(Type type, object instance, BindingFlags? flags, string name, object value)
    {
        (type ?? instance.GetType()).GetProperty(name, flags ?? AnyMember).SetValue(instance, value);
        return value;
    }
}
