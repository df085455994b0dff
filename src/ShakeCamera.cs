/*
 * Forwards a camera shake to Script.camera, using either the inspector strength and duration or
 * values passed in by the caller.
 */
using UnityEngine;

    public  class ShakeCamera : MonoBehaviour { 
        public float strenght=1f;
        public float duration=1f;


        public float Strenght{
            get{return strenght;}
        }
        public float Duration{
            get{return duration;}
        }

        public void Shake()
        {
            Script.camera.shake(strenght,duration);
        }
        public void Shake(float strength,float duration)
        {
            Script.camera.shake(strength,duration);
        }
    }
