using System.Collections.Generic;
using UnityEngine;

namespace ca.NorsaVik.CoverFlow
{
    /// <summary>
    /// Lays the views out in a row, Spacing apart, shifted by the flow's offset. A pan moves them,
    /// a flick carries on by inertia, and both settle with the nearest view at the centre.
    /// </summary>
    public class FlowView : Singleton<FlowView>
    {
        public List<GameObject> Views = new List<GameObject>();
        public float Spacing = 1.5f;
        public float Damping = .9f;

        private float offset;
        private float velocity;

        public void Flow(float delta)
        {
            velocity = 0;
            offset += delta;
        }

        public void Flow()
        {
            velocity = 0;
            offset = -Mathf.Clamp(Mathf.Round(-offset / Spacing), 0, Views.Count - 1) * Spacing;
        }

        public void Inertia(float d)
        {
            velocity = d;
        }

        private void Update()
        {
            if (velocity != 0)
            {
                offset += velocity;
                velocity *= Damping;
                if (Mathf.Abs(velocity) < .01f)
                    Flow();
            }
            for (int i = 0; i < Views.Count; i++)
                Views[i].transform.localPosition = new Vector3(i * Spacing + offset, 0, 0);
        }
    }
}
