// Replacement for the Anti-Cheat Toolkit obscured types: no cipher, values stay plain; prefs go to PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int value;

        public ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt obscured) { return obscured.value; }

        public static ObscuredInt operator ++(ObscuredInt obscured) { return new ObscuredInt(obscured.value + 1); }
        public static ObscuredInt operator --(ObscuredInt obscured) { return new ObscuredInt(obscured.value - 1); }

        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredFloat
    {
        private float value;

        public ObscuredFloat(float value) { this.value = value; }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredBool
    {
        private bool value;

        public ObscuredBool(bool value) { this.value = value; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }

    public class ObscuredString
    {
        private readonly string value;

        public ObscuredString(string value) { this.value = value; }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString obscured)
        {
            return ReferenceEquals(obscured, null) ? null : obscured.value;
        }
        public override string ToString() { return value; }
    }

    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
