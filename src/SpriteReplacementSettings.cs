/*
 * Checks the game's blood setting once per second. When ApplyIfBloodOff is set and blood is
 * disabled, it swaps in ReplacementSprite and, with ApplyToEntireGO, deactivates the whole object;
 * otherwise it restores the original sprite and reactivates the object. With ApplyToEntireGO the
 * polling coroutine runs on a helper object created in Awake and destroyed in OnDestroy, because a
 * coroutine hosted here would stop when this object is deactivated.
 */
using System.Collections;
using UnityEngine;
using yaga.code.game.utils;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteReplacementSettings : MonoBehaviour
{
  public Sprite ReplacementSprite;
  public bool ApplyIfBloodOff;
  public bool ApplyToEntireGO;
  float WaitBetweenChecks = 1;
  Sprite OriginalSprite;
  SpriteRenderer rndr;
  MonoBehaviour host;

  private void Awake()
  {
    rndr = GetComponent<SpriteRenderer>();
    OriginalSprite = rndr.sprite;

    host = ApplyToEntireGO ? new GameObject(name + " (blood check)").AddComponent<CheckHost>() : (MonoBehaviour)this;
    host.StartCoroutine(TryReplacement());
  }

  private void OnDestroy()
  {
    if (host != null && host != this)
    {
      Destroy(host.gameObject);
    }
  }

  /// <summary>
  /// Empty component that exists only to host the polling coroutine.
  /// </summary>
  private class CheckHost : MonoBehaviour { }

  IEnumerator TryReplacement()
  {
    // If metadata or the renderer is missing when the coroutine starts, it yields once and ends,
    // and no later checks happen.
    if (YagaGame.MetaData == null || rndr == null)
    {
      yield return null;
    }
    else
    {
      while (true)
      {
        bool mustReplaceSprite = false;
        if (ApplyIfBloodOff)
        {
          mustReplaceSprite |= !YagaGame.MetaData.Settings.IsBloodEnabled;
        }

        if (mustReplaceSprite)
        {
          // Only the recorded original sprite is swapped, so a sprite set by other code is left
          // alone.
          if (rndr.sprite == OriginalSprite)
          {
            rndr.sprite = ReplacementSprite;
          }

          if (ApplyToEntireGO)
          {
            // This loop runs on a separate host object, so it keeps polling while this object is
            // hidden.
            gameObject.SetActive(false);
          }
        }
        else
        {
          if (rndr.sprite == ReplacementSprite)
          {
            rndr.sprite = OriginalSprite;
          }

          if (ApplyToEntireGO)
          {
            gameObject.SetActive(true);
          }
        }

        yield return new WaitForSeconds(WaitBetweenChecks);
      }
    }
  }
}
