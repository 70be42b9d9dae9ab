/*
 * Every frame, including in the editor, copies each entry's gradient into the color-over-lifetime
 * module of every particle system listed in that entry, so gradient edits show on the effects at
 * once.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour
{
    public colorChange[] colorChangeList;
    
    // Update is called once per frame
    void Update()
    {
        for(int a = 0; a < colorChangeList.Length; a++)
        {
            for(int i = 0; i < colorChangeList[a].colored_ParticleSystem.Length; i++)
            {
                // The module is a struct wrapper, yet setting color on this copy still changes the
                // particle system.
                var col = colorChangeList[a].colored_ParticleSystem[i].colorOverLifetime;
                col.color = colorChangeList[a].customer_Gradient;
            }
        }
    }

    [Serializable]
    public class colorChange
    {
        public string Name;
        public ParticleSystem[] colored_ParticleSystem;
        public Gradient customer_Gradient;
    }
}
