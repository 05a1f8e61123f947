/// <summary>
/// Store that can be cleared, filled with deserialized entries, and queried by string key.
/// </summary>
public interface IEntryStore {
    void Clear();
    void AddEntry(IBinaryDeserializable entry);
    bool ContainsKey(string key);
}
