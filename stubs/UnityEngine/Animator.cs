// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Bool = 4, Trigger = 9 }

    /// <summary>Keeps its parameters by StringToHash id (name- and hash-based calls meet); there are no states to play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

        /// <summary>CRC-32 of the name, so the id is the same in every run.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        T Get<T>(int id)
        {
            object value;
            return m_Parameters.TryGetValue(id, out value) && value is T ? (T)value : default(T);
        }

        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Parameters[id] = value; }
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id] = value; }
        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Parameters[id] = value; }
        public void SetTrigger(int id) { m_Parameters[id] = true; }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }
}
