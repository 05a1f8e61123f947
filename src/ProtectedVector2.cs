/*
 * Holds a Vector2 so its components are not kept as plain floats: each component's raw IEEE bit
 * pattern is XORed with a random per-instance key from SecretRandom and stored as an int. Value
 * decodes and encodes through the nested FloatBits overlay. Formatting, hashing, arithmetic and
 * conversions go through Value, while equality between two instances works on the encoded ints.
 * The key is serialized next to the components, so a stored instance decodes with the key it was
 * written with.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public struct ProtectedVector2 : IDisposable, IEquatable<ProtectedVector2>
{
    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _value1;

    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _value2;

    [UnityEngine.HideInInspector, UnityEngine.SerializeField]
    private int _secret;

    /// <summary>
    /// Encodes the same scalar into both components under one fresh key.
    /// </summary>
    internal ProtectedVector2(float value = 0f)
    {
        _secret = SecretRandom.Next();
        _value1 = (new FloatBits(value).Bits ^ _secret);
        _value2 = (new FloatBits(value).Bits ^ _secret);
    }

    /// <summary>
    /// Encodes x and y under a fresh key; the z argument takes no part in the result.
    /// </summary>
    internal ProtectedVector2(float x, float y, float z)
    {
        _secret = SecretRandom.Next();
        _value1 = (new FloatBits(x).Bits ^ _secret);
        _value2 = (new FloatBits(y).Bits ^ _secret);
    }

    internal ProtectedVector2(Vector2 value)
    {
        _secret = SecretRandom.Next();
        _value1 = (new FloatBits(value.x).Bits ^ _secret);
        _value2 = (new FloatBits(value.y).Bits ^ _secret);
    }

    internal Vector2 Value
    {
        get
        {
            // Example: with key 0x0F0F0F0F and stored 0x308F0F0F, the XOR gives 0x3F800000, which
            // FloatBits reads back as 1.0f.
            return new Vector2(new FloatBits(_value1 ^ _secret).Value, new FloatBits(_value2 ^ _secret).Value);
        }
        set
        {
            // The setter keeps the existing key, so only the two encoded components change.
            _value1 = (new FloatBits(value.x).Bits ^ _secret);
            _value2 = (new FloatBits(value.y).Bits ^ _secret);
        }
    }

    public void Dispose()
    {
        _secret = 0;
        _value1 = 0;
        _value2 = 0;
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
        // Hashes the decoded vector, so instances holding the same vector under different keys
        // hash alike.
        return Value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is ProtectedVector2)
        {
            ProtectedVector2 value = (ProtectedVector2)obj;
            // Re-keys the other instance: its ints XOR its key XOR this key leave bits XOR this
            // key, which matches this field only when the raw float bits agree. The test is
            // bitwise, so 0f and -0f differ.
            if (_value1 == (value._value1 ^ _secret ^ value._secret) && _value2 == (value._value2 ^ _secret ^ value._secret))
            {
                return true;
            }
            return false;
        }
        if (obj is float)
        {
            // A scalar matches only when both components equal it by float ==.
            return ((Value.x == (float)obj) && (Value.y == (float)obj));
        }
        if (obj is Vector2)
        {
            // Unity's Vector2 == allows a tiny tolerance, unlike the bitwise comparison between
            // two protected instances.
            return Value == (Vector2)obj;
        }
        return false;
    }

    bool IEquatable<ProtectedVector2>.Equals(ProtectedVector2 other)
    {
        // Explicit implementation, reached only through IEquatable<ProtectedVector2>; a direct
        // Equals call boxes and goes to Equals(object).
        return _value1 == (other._value1 ^ _secret ^ other._secret) && _value2 == (other._value2 ^ _secret ^ other._secret);
    }

    public static bool operator ==(ProtectedVector2 val1, ProtectedVector2 val2)
    {
        if ((ProtectedVector2?)val1 == null && (ProtectedVector2?)val2 == null) return true;
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector2 val1, ProtectedVector2 val2)
    {
        if ((ProtectedVector2?)val1 == null && (ProtectedVector2?)val2 == null) return false;
        return !val1.Equals(val2);
    }

    public static bool operator ==(ProtectedVector2 val1, float val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector2 val1, float val2)
    {
        return !val1.Equals(val2);
    }

    public static bool operator ==(ProtectedVector2 val1, Vector2 val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector2 val1, Vector2 val2)
    {
        return !val1.Equals(val2);
    }

    public static bool operator ==(float val2, ProtectedVector2 val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(float val2, ProtectedVector2 val1)
    {
        return !val1.Equals(val2);
    }

    /// <summary>
    /// Any type other than ProtectedVector2, float or Vector2 compares as not equal.
    /// </summary>
    public static bool operator ==(ProtectedVector2 val1, object val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedVector2 val1, object val2)
    {
        return !val1.Equals(val2);
    }

    public static ProtectedVector2 operator +(ProtectedVector2 f1, ProtectedVector2 f2)
    {
        // Decodes both operands, adds them as plain Vector2 and re-encodes the result under a new
        // key.
        return new ProtectedVector2(f1.Value + f2.Value);
    }

    public static ProtectedVector2 operator -(ProtectedVector2 f1, ProtectedVector2 f2)
    {
        return new ProtectedVector2(f1.Value - f2.Value);
    }

    public static implicit operator Vector2(ProtectedVector2 d)
    {
        return d.Value;
    }

    public static implicit operator ProtectedVector2(Vector2 d)
    {
        // Each conversion draws a fresh key, so the same Vector2 converted twice gives different
        // stored ints that still compare equal.
        return new ProtectedVector2(d);
    }

    /// <summary>
    /// Overlays a float and an int at offset 0 so the bits are reinterpreted, not converted
    /// numerically: 1.0f gives 0x3F800000, not 1.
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
            // Both fields must be assigned before the constructor ends; they share storage, so the
            // later write decides the content.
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
