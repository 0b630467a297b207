// Stand-in for Unity's navigation, animation, physics, audio and particle components, each doing the
// plain part of the work that the scripts rely on.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    // Moves its object straight toward the destination at its speed until within stoppingDistance,
    // facing the way it goes.
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        bool m_HasDestination, m_Stopped;
        Vector3 m_Destination;

        public bool SetDestination(Vector3 target) { m_Destination = target; m_HasDestination = true; return true; }
        public void Stop() { m_Stopped = true; }
        public void Resume() { m_Stopped = false; }

        void Update()
        {
            if (!m_HasDestination || m_Stopped) return;
            Vector3 p = transform.position, d = m_Destination - p;
            d.y = 0;
            float left = d.magnitude - stoppingDistance;
            if (left <= 0) return;
            // Comes to rest a hair inside stoppingDistance, so a range check that follows holds.
            transform.position = p + d.normalized * Mathf.Min(speed * Time.deltaTime, left + 0.01f);
            transform.rotation = Quaternion.LookRotation(d);
        }
    }
}

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime;
        public bool IsName(string name) { return name == m_Name; }
    }

    // The state is "Spawning" while that bool is set, else "Attacking" while that one is, else "Idle";
    // normalizedTime counts one per second of scaled time since the state began.
    public class Animator : MonoBehaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        string m_State = "Idle";
        float m_StateTime;

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(name, out v) && v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sync();
            return new AnimatorStateInfo { m_Name = m_State, normalizedTime = m_StateTime };
        }

        void Sync()
        {
            string s = GetBool("Spawning") ? "Spawning" : GetBool("Attacking") ? "Attacking" : "Idle";
            if (s != m_State) { m_State = s; m_StateTime = 0; }
        }

        void Update() { Sync(); m_StateTime += Time.deltaTime; }
    }

    public sealed class Rigidbody : Component
    {
        public void Sleep() { }
    }

    public class Collider : Component { }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return transform.gameObject; } }
    }

    // Plays for the clip's length in real time, unless it loops; without a clip it plays nothing.
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing;
        float m_End;
        public bool loop, mute;
        public float volume = 1f, pitch = 1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; m_Playing = false; } }
        public bool isPlaying { get { return m_Playing && m_Clip != null && (loop || Time.unscaledTime < m_End); } }

        public void Play()
        {
            m_Playing = m_Clip != null;
            if (m_Playing) m_End = Time.unscaledTime + m_Clip.length;
        }
    }

    public sealed class ParticleSystem : Component { }
}
