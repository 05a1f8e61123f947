/*
 * Implements a JSON array node on a list of child nodes. Out-of-range or string-keyed reads return
 * a lazy creator bound to this array, and writes with such keys append. Output is either a
 * single-line or an indented string, or a binary form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Json;

public class JsonArray : Json.JSONNode, System.Collections.IEnumerable
{
    #region common interface

    public override Json.JSONNode this[int index]
    {
        get
        {
            if (index < 0 || index >= nodes.Count)
                return new JSONLazyCreator(this);
            return nodes[index];
        }
        set
        {
            // Setting index -1 or nodes.Count appends, so this[Count] = x is the usual way to
            // push.
            if (index < 0 || index >= nodes.Count)
                nodes.Add(value);
            else
                nodes[index] = value;
        }
    }

    public override Json.JSONNode this[string key]
    {
        // Arrays ignore string keys; every read gets a fresh placeholder and every write appends.
        get { return new JSONLazyCreator(this); }
        set { nodes.Add(value); }
    }

    public override int Count
    {
        get { return nodes.Count; }
    }

    public override void Add(string key, Json.JSONNode item)
    {
        nodes.Add(item);
    }

    public override Json.JSONNode Remove(int index)
    {
        if (index < 0 || index >= nodes.Count)
            return null;
        Json.JSONNode removed = nodes[index];
        nodes.RemoveAt(index);
        return removed;
    }

    public override Json.JSONNode Remove(Json.JSONNode node)
    {
        nodes.Remove(node);
        // Returns the given node whether or not it was found in the list.
        return node;
    }

    public override IEnumerable<Json.JSONNode> Childs
    {
        get
        {
            foreach (Json.JSONNode node in nodes)
                yield return node;
        }
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
        foreach (Json.JSONNode node in nodes)
            yield return node;
    }

    public override string ToString()
    {
        string result = "[ ";
        foreach (Json.JSONNode node in nodes)
        {
            // "[ " is 2 characters long, so a separator is added only once an element exists. Two
            // nodes 1 and 2 give "[ 1, 2 ]", and an empty array gives "[  ]".
            if (result.Length > 2) result += ", ";
            result += node.ToString();
        }

        result += " ]";
        return result;
    }

    public override string ToStringIndented(string indent)
    {
        string result = "[ ";
        foreach (Json.JSONNode node in nodes)
        {
            // Once a first element has been written, the length exceeds 3, so later elements get
            // ", " before their newline.
            if (result.Length > 3) result += ", ";
            result += "\n" + indent + "   ";
            result += node.ToStringIndented(indent + "   ");
        }

        result += "\n" + indent + "]";
        return result;
    }

    public override void Serialize(BinaryWriter writer)
    {
        // The format is a leading byte 1, the element count as a 4-byte int, then each child
        // serialized recursively in order.
        writer.Write((byte)1);
        writer.Write(nodes.Count);
        for (int index = 0; index < nodes.Count; index++)
        {
            nodes[index].Serialize(writer);
        }
    }
    #endregion

    private List<Json.JSONNode> nodes = new List<Json.JSONNode>();
}
