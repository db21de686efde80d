/*
 * Drives a Spine skeleton demo that replays "idle" once a second and flashes the mesh through its
 * fill shader properties. Start caches the renderer and one MaterialPropertyBlock. Each
 * FlashRoutine started afterwards keeps editing and re-applying that same block.
 */
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;

public class SampleSkeletonFillUse : MonoBehaviour
{
	MeshRenderer meshRenderer;
	MaterialPropertyBlock block;

	IEnumerator Start()
	{
		AnimationState state = GetComponent<SkeletonAnimation>().state;
		meshRenderer = GetComponent<MeshRenderer>();

		block = new MaterialPropertyBlock();
		meshRenderer.SetPropertyBlock(block);

		while (true)
		{
			yield return new WaitForSeconds(1f);

			state.SetAnimation(0, "idle", false);
			state.AddAnimation(0, "idle", true, 0f);
			StartCoroutine(FlashRoutine());
		}
	}

	IEnumerator FlashRoutine()
	{
		// Each of the four passes shows white fill, then dark red, then fill off, for 0.1 s each,
		// which is 1.2 s in all.
		int fillAlpha = Shader.PropertyToID("_FillAlpha");
		int fillColor = Shader.PropertyToID("_FillColor");

		for (int i = 0; i < 4; i++)
		{
			//white
			block.SetFloat(fillAlpha, 1f);
			block.SetColor(fillColor, Color.white);
			meshRenderer.SetPropertyBlock(block);

			yield return new WaitForSeconds(0.1f);

			//angry red
			block.SetColor(fillColor, new Color(0.8f, 0f, 0f));
			meshRenderer.SetPropertyBlock(block);

			yield return new WaitForSeconds(0.1f);

			block.SetFloat(fillAlpha, 0f);
			meshRenderer.SetPropertyBlock(block);

			yield return new WaitForSeconds(0.1f);
		}
	}
}
