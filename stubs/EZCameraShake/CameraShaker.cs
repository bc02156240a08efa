// Stand-in for the EZ Camera Shake asset-store library (a small replacement written from menuScript's
// calls): a shake fades in, holds and fades out, and the shaker moves its camera by the sum of its shakes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 restPosition;

        void Awake()
        {
            Instance = this;
            restPosition = transform.localPosition;
        }

        /// <summary>A shake that fades in over fadeInTime seconds and holds until it is faded out.</summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness);
            shake.StartFadeIn(fadeInTime);
            shakes.Add(shake);
            return shake;
        }

        void Update()
        {
            Vector3 offset = new Vector3(0, 0, 0);
            foreach (CameraShakeInstance shake in shakes) offset = offset + shake.Step(Time.deltaTime);
            shakes.RemoveAll(s => s.DeleteOnInactive && s.CurrentState == CameraShakeState.Inactive);
            transform.localPosition = restPosition + offset;
        }
    }

    public class CameraShakeInstance
    {
        readonly float magnitude, roughness;
        /// <summary>The shaker drops the shake once it is inactive.</summary>
        public bool DeleteOnInactive;
        float fade, fadeInTime, fadeOutTime, tick;
        bool sustain;

        public CameraShakeInstance(float magnitude, float roughness)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
        }

        public CameraShakeState CurrentState => sustain ? (fade < 1 ? CameraShakeState.FadingIn : CameraShakeState.Sustained)
            : (fade > 0 ? CameraShakeState.FadingOut : CameraShakeState.Inactive);

        public void StartFadeIn(float time)
        {
            sustain = true;
            fadeInTime = time;
        }

        public void StartFadeOut(float time)
        {
            sustain = false;
            fadeOutTime = time;
        }

        /// <summary>Advances the fade and the shake's motion, faster the rougher it is, and gives the offset.</summary>
        internal Vector3 Step(float deltaTime)
        {
            fade = sustain ? Math.Min(1, fade + deltaTime / fadeInTime) : Math.Max(0, fade - deltaTime / fadeOutTime);
            tick += deltaTime * roughness;
            return new Vector3((float)Math.Sin(tick * 7.3), (float)Math.Sin(tick * 5.1 + 1), 0) * (magnitude * fade * 0.05f);
        }
    }
}
