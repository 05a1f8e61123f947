/// <summary>
/// A simple wrapper class on top of .NET reflection for streamlining member retrieval and invoking.
/// </summary>
internal static class ExtNonPublic
{
    // >>> Methods
    internal static object CallMethodSecured<T>(this T instance, string method_name, params object[] args)
    {
        // Hands the instance, method name and argument array to reflector.CallMethodEx, with null
        // in the first and third slots, and returns its result as object.
        return reflector.CallMethodEx(null, instance, null, method_name, args);
    }

    // >>> Fields
    internal static object GetFieldSecured<T>(this T instance, string field_name)
    {
        // Returns whatever reflector.GetFieldEx yields for the named field, typed as object, so
        // callers must cast it.
        return reflector.GetFieldEx(null, instance, null, field_name);
    }

    internal static object SetFieldSecured<T>(this T instance, string field_name, object value)
    {
        // The setter also passes on reflector's result as object rather than returning nothing.
        return reflector.SetFieldEx(null, instance, null, field_name, value);
    }

    // >>> Properties
    internal static object GetPropertySecured<T>(this T instance, string property_name)
    {
        // The property pair mirrors the field pair, through GetPropertyEx and SetPropertyEx.
        return reflector.GetPropertyEx(null, instance, null, property_name);
    }

    internal static object SetPropertySecured<T>(this T instance, string property_name, object value)
    {
        return reflector.SetPropertyEx(null, instance, null, property_name, value);
    }
}
