/*
 * Keeps a Vector3 with each component's float bits XORed against one random per-instance key drawn
 * from SecretRandom and stored as an int. The Value property is the decoding and encoding path,
 * built on the nested FloatBits overlay. Text output, hashing, addition, subtraction and implicit
 * conversions all pass through Value. Equality between two protected instances compares the
 * encoded ints directly by re-keying one side, and the other comparison operators forward to
 * Equals(object). The key is serialized with the components and must stay paired with them.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public struct ProtectedVector3 : IDisposable, IEquatable<ProtectedVector3>
{
    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _value1;

    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _value2;

    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _value3;

    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _secret;

    /// <summary>
    /// Encodes one scalar into all three components, sharing a single fresh key.
    /// </summary>
    internal ProtectedVector3(float value = 0f)
    {
        _secret = SecretRandom.Next();
        _value1 = (new FloatBits(value).Bits ^ _secret);
        _value2 = (new FloatBits(value).Bits ^ _secret);
        _value3 = (new FloatBits(value).Bits ^ _secret);
    }

    /// <summary>
    /// Each component is encoded separately but all three use the same newly drawn key.
    /// </summary>
    internal ProtectedVector3(float x, float y, float z)
    {
        _secret = SecretRandom.Next();
        _value1 = (new FloatBits(x).Bits ^ _secret);
        _value2 = (new FloatBits(y).Bits ^ _secret);
        _value3 = (new FloatBits(z).Bits ^ _secret);
    }

    internal ProtectedVector3(Vector3 value)
    {
        _secret = SecretRandom.Next();
        _value1 = (new FloatBits(value.x).Bits ^ _secret);
        _value2 = (new FloatBits(value.y).Bits ^ _secret);
        _value3 = (new FloatBits(value.z).Bits ^ _secret);
    }

    internal Vector3 Value
    {
        get
        {
            // Decoding is the same XOR applied again: for each component, stored ^ key yields the
            // original bits, and FloatBits turns them back into a float.
            return new Vector3(new FloatBits(_value1 ^ _secret).Value, new FloatBits(_value2 ^ _secret).Value, new FloatBits(_value3 ^ _secret).Value);
        }
        set
        {
            // Writes reuse the current key, so no new random value is drawn on assignment.
            _value1 = (new FloatBits(value.x).Bits ^ _secret);
            _value2 = (new FloatBits(value.y).Bits ^ _secret);
            _value3 = (new FloatBits(value.z).Bits ^ _secret);
        }
    }

    public void Dispose()
    {
        _secret = 0;
        _value1 = 0;
        _value2 = 0;
        _value3 = 0;
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public string FormatToString(string format)
    {
        return Value.ToString(format);
    }

    public override int GetHashCode()
    {
        // Built from the decoded vector, so two equal instances with different keys produce the
        // same hash.
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is ProtectedVector3)
        {
            ProtectedVector3 value = (ProtectedVector3)obj;
            // Example: this key s1, other key s2, equal component bits b; the other stores b^s2,
            // and (b^s2)^s1^s2 = b^s1, which equals this instance's field. Equality is exact
            // bitwise, so -0f and 0f differ.
            if (_value1 == (value._value1 ^ _secret ^ value._secret) && _value2 == (value._value2 ^ _secret ^ value._secret) && _value3 == (value._value3 ^ _secret ^ value._secret))
            {
                return true;
            }
            return false;
        }
        if (obj is float)
        {
            // A scalar is equal only when x, y and z all equal it by float ==.
            return ((Value.x == (float)obj && Value.y == (float)obj) && Value.z == (float)obj);
        }
        if (obj is Vector3)
        {
            // Falls back to Unity's Vector3 ==, which tolerates tiny differences, unlike the
            // bitwise path above.
            return Value == (Vector3)obj;
        }
        return false;
    }

    bool IEquatable<ProtectedVector3>.Equals(ProtectedVector3 other)
    {
        // Explicit interface member, used only when called through IEquatable<ProtectedVector3>,
        // such as by generic collections.
        return _value1 == (other._value1 ^ _secret ^ other._secret) && _value2 == (other._value2 ^ _secret ^ other._secret) && _value3 == (other._value3 ^ _secret ^ other._secret);
    }

    public static bool operator ==(ProtectedVector3 val1, ProtectedVector3 val2)
    {
        if ((ProtectedVector3?)val1 == null && (ProtectedVector3?)val2 == null) return true;
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector3 val1, ProtectedVector3 val2)
    {
        if ((ProtectedVector3?)val1 == null && (ProtectedVector3?)val2 == null) return false;
        return !val1.Equals(val2);
    }

    /// <summary>
    /// The scalar overloads, in either operand order, compare every component against the float.
    /// </summary>
    public static bool operator ==(ProtectedVector3 val1, float val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector3 val1, float val2)
    {
        return !val1.Equals(val2);
    }

    public static bool operator ==(ProtectedVector3 val1, Vector3 val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector3 val1, Vector3 val2)
    {
        return !val1.Equals(val2);
    }

    public static bool operator ==(float val2, ProtectedVector3 val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(float val2, ProtectedVector3 val1)
    {
        return !val1.Equals(val2);
    }

    /// <summary>
    /// Objects of any other type, including boxed ints, compare as not equal.
    /// </summary>
    public static bool operator ==(ProtectedVector3 val1, object val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector3 val1, object val2)
    {
        return !val1.Equals(val2);
    }

    public static ProtectedVector3 operator +(ProtectedVector3 f1, ProtectedVector3 f2)
    {
        // Operates on decoded plain vectors; the result gets its own new key.
        return new ProtectedVector3(f1.Value + f2.Value);
    }

    public static ProtectedVector3 operator -(ProtectedVector3 f1, ProtectedVector3 f2)
    {
        return new ProtectedVector3(f1.Value - f2.Value);
    }

    public static implicit operator Vector3(ProtectedVector3 d)
    {
        return d.Value;
    }

    public static implicit operator ProtectedVector3(Vector3 d)
    {
        // A new key is drawn on every conversion, so stored ints differ between copies of the same
        // vector.
        return new ProtectedVector3(d);
    }

    /// <summary>
    /// Float and int share offset 0, giving the raw bit pattern without numeric conversion.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    private struct FloatBits
    {
        [FieldOffset(0)]
        internal float Value;

        [FieldOffset(0)]
        internal int Bits;

        public FloatBits(float f)
        {
            // Both overlapping fields are assigned so the struct is fully initialized; the second
            // write wins.
            Bits = 0;
            Value = f;
        }

        public FloatBits(int i)
        {
            Value = 0f;
            Bits = i;
        }
    }
}
