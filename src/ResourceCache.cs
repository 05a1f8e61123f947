/*
 * Lazily created singleton that holds named table validators and reports each validation result
 * through the OnLoadedOne event.
 */
using System.Collections.Generic;

public class ResourceCache
{
    private Dictionary<string, TableValidator> validators = new Dictionary<string, TableValidator>();

    public delegate void LoadedHandler(bool result);

    public event ResourceCache.LoadedHandler OnLoadedOne;

    protected static ResourceCache instance = null;
    public static ResourceCache Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResourceCache();
            }
            return instance;
        }
    }
    public ResourceCache() { }

    private void ValidateAll()
    {
        foreach (var pDic in validators)
        {
            var name = pDic.Key;
            var data = pDic.Value;
            // Validates each entry under its dictionary key and raises the result at once, so
            // listeners get one call per validator in dictionary enumeration order.
            var result = data.ValidateFile(name);
            OnLoadedOne(result);
        }
    }
}
