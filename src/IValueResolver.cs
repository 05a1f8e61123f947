/// <summary>
/// Looks up a string by key, with success reported through the bool result.
/// </summary>
public interface IValueResolver
{
    bool TryResolve(string key, out string value);
}
