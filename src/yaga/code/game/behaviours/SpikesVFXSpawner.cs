/*
 * Spawns a burst of spike VFX inside an isometric ellipse. Configure sets the radius and spike
 * count. The Spawn coroutine then places the spikes over several frames, larger near the centre.
 */
using System.Collections;
using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  class SpikesVFXSpawner : MonoBehaviour
  {
    public float NumberOfSpikesPerFrame;
    [Header("For each unit of radius add this many spikes")]
    public int SpikesIncrement;

    [Header("Values used at base luck")]
    public int MinSpikes = 15;

    public float MinScale;
    public GameObject VFXSpike;

    int actualNumberOfSpikes;
    float radius;

    public void Configure(float dmgRadius)
    {
      this.radius = dmgRadius;

      actualNumberOfSpikes = MinSpikes;
      // The radius is truncated: MinSpikes 15, SpikesIncrement 4 and radius 2.7 give 15 + 4 * 2 =
      // 23 spikes.
      actualNumberOfSpikes += SpikesIncrement * (int)dmgRadius;
    }

    public IEnumerator Spawn()
    {
      int nrSpikesThisFrame = 0;

      //Add one at ground zero
      for (int i = 0; i < actualNumberOfSpikes; i++)
      {
        Vector3 pos = GetRandomPosInCircle();
        if (i == 0)
        {
          pos = Vector2.zero;
        }

        float distFromCenter = pos.magnitude;
        // Scale falls linearly from 1 at the centre to 0 at the rim, floored at MinScale; radius 4
        // and distance 3 give 0.25. Distance is measured after the vertical halving, so a point
        // drawn at (0, 4) sits at distance 2 and gets 0.5, while (4, 0) gets MinScale.
        float scale = Mathf.Max((radius - distFromCenter) / radius, MinScale);

        GameObject spike = VFXSpike.Spawn();
        spike.transform.localPosition = pos + transform.position;
        spike.transform.localScale = new Vector3(scale, scale, 1);

        nrSpikesThisFrame++;
        // Once NumberOfSpikesPerFrame spikes have been placed, the coroutine yields and resets the
        // counter, spreading the spawning over frames.
        if (nrSpikesThisFrame == NumberOfSpikesPerFrame)
        {
          nrSpikesThisFrame = 0;
          yield return null;
        }
      }
    }

    private Vector3 GetRandomPosInCircle()
    {
      Vector2 pos = Random.insideUnitCircle;
      pos *= radius;
      pos.y = pos.y / 2; //isometric offset

      return pos;
    }
  }
}
