/*
 * Subclass of ProtectedString whose constructor hands the base an empty string array.
 */
using UnityEngine;

[System.Serializable]
public class ProtectedStringMultiline : ProtectedString
{
    public ProtectedStringMultiline() : base(new string[0])
    {
    }
}
