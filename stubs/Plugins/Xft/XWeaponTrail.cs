// Stand-in of the Xft weapon trail library: XWeaponTrail, a plain holder of the trail's settings
// (points, length, colour, material) with its on/off state; no mesh is drawn. Deactivate and the
// end of StopSmoothly turn the trail's object off, Activate turns it on.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        public Transform PointStart;
        public Transform PointEnd;
        public int MaxFrame = 14;
        public int Granularity = 60;
        public float Fps = 60f;
        public Color MyColor = Color.white;
        public Material MyMaterial;

        /// <summary>The colour and material set on the component, kept at Awake.</summary>
        [HideInInspector] public Color defaultColor;
        [HideInInspector] public Material defaultMaterial;

        /// <summary>Whether the trail may be shown at all (set by the game).</summary>
        [HideInInspector] public bool Valid = true;

        bool m_inited;
        float m_fadeLeft = -1f;

        void Awake()
        {
            defaultColor = MyColor;
            defaultMaterial = MyMaterial;
        }

        public void Init()
        {
            m_inited = true;
        }

        public void ResetInit()
        {
            m_inited = false;
        }

        public void Activate()
        {
            if (!m_inited)
            {
                Init();
            }
            m_fadeLeft = -1f;
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            m_fadeLeft = -1f;
            gameObject.SetActive(false);
        }

        /// <summary>Fades the trail out over fadeTime seconds, then deactivates it.</summary>
        public void StopSmoothly(float fadeTime)
        {
            m_fadeLeft = fadeTime;
        }

        /// <summary>Drops the trail's built state (it is built again by Init).</summary>
        public void Destroy()
        {
            m_inited = false;
            m_fadeLeft = -1f;
        }

        void Update()
        {
            if (m_fadeLeft < 0f)
            {
                return;
            }
            m_fadeLeft -= Time.deltaTime;
            if (m_fadeLeft <= 0f)
            {
                Deactivate();
            }
        }
    }
}
