using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.utils
{
	/// <summary>
	/// Time handling defines (normalised, so that 1.0 = normal)
	/// </summary>
	public static class YagaTime
	{
		/// <summary>
		/// the main timescale, which encapsulates all of the game time (not UI)
		/// </summary>
		public static float GameTimeScale = 1f;

		/// <summary>
		/// UI timescale
		/// </summary>
		public static float UITimeScale = 1f;

		/// <summary>
		/// Master control for both UI and Game timescale
		/// </summary>
		public static float MasterGameTimeScale = 1f;
		
		/// <summary>
		/// returns the current game play time scale
		/// </summary>
		public static float CurrentGameplayTimeScale => GameTimeScale * MasterGameTimeScale;

		/// <summary>
		/// Sets the game play speed
		/// </summary>
		public static void SetGameplayTimeScale(float scale)
		{
			GameTimeScale = scale;
		}

		/// <summary>
		/// Multiplies all game play actions (monsters, projectiles, etc) by this value
		/// </summary>
		public static void SetMasterGameTimeScale(float newScale)
		{
			MasterGameTimeScale = newScale;
		}

		/// <summary>
		/// returns the current UI elapsed time,scaled with UI timescale
		/// </summary>
		public static float GetElapsedUITime()
		{
			return GetElapsedTime() * UITimeScale;
		}

		public static float GetEntityGameTimeScale(Entity entity)
		{
			// Game scale times master scale, further multiplied by the entity's own multiplier and
			// base when an entity is given; with null the entity factor is skipped.
			float gtimeScale = GameTimeScale * MasterGameTimeScale;
			if (entity)
				gtimeScale *= entity.TimeScaleMultiplier * entity.TimeScaleBase;
			return gtimeScale;
		}

		/// <summary>
		/// returns the current game elapsed time, scaled with game timescale
		/// </summary>
		/// <returns>Elapsed game time in secs</returns>
		public static float GetElapsedGameTime(Entity entity = null)
		{
			// For example deltaTime 0.016 with game scale 0.5, master scale 1, entity multiplier 2
			// and base 1 gives 0.016.
			float gtimeScale = GameTimeScale * MasterGameTimeScale;
			
			if (entity)
				gtimeScale *= entity.TimeScaleMultiplier * entity.TimeScaleBase;

			float val = GetElapsedTime() * gtimeScale;
			
			return val ;	
		}

		/// <summary>
		/// Returns the fixed elapsed game time, scaled with the game time scale and the entity timescale (fixed update not suported by UI)
		/// </summary>
		/// <returns>Elapsed Fixed game time in secs</returns>
		public static float GetElapsedFixedTime(Entity entity)
		{
			// The result is scaled fixedDeltaTime with no further multiplication, so the fixed
			// step already includes every scale.
			float gtimeScale = Time.fixedDeltaTime * GameTimeScale * MasterGameTimeScale;
			
			if (entity != null)
				gtimeScale *= entity.TimeScaleMultiplier * entity.TimeScaleBase;
			
			return gtimeScale;
		}

		/// <summary>
		/// Gets the acutal elapsed game play time.
		/// </summary>
		public static float GetElapsedTime()
		{
			return Time.deltaTime;
		}

	}
}
