/*
 * Builds and displays a minimap of the current map with a fog-of-war overlay and point-of-interest
 * icons, driven by events polled from the global event bus each frame. GenerateMinimap paints
 * walkable grid cells into a padded texture and creates a black fog texture of the same size. When
 * the player spawns, a coroutine refines that texture with physics walkability checks, runs it
 * through blur and colour shaders, and places icons. After that, Update keeps the map images
 * centred on the player and repeatedly blends the player's surroundings into the fog texture. A
 * scene transition drops the player, the textures and the icons, so the cycle must start again
 * with GenerateMinimap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using Debug = UnityEngine.Debug;

namespace yaga.code.engine.ui.menus
{
	public class MinimapManager : MonoBehaviour
	{
		[Header("Shader Assets")]
		public RawImage MinimapRawImage;
		public RawImage FogOfWarRawImage;

		public Material SmoothEdgesHorizontalShader;
		public Material SmoothEdgesVerticalShader;
		public Material SampleTexturesShader;
		public Material UpdateFogOfWarShader;
		Material fogOfWarMaterial;

		[Header("Textures")]
		public Texture2D WalkableTexture;
		public Texture2D NonWalkableTexture;
		public Texture2D BorderGradient;

		[Header("Anchors")]
		public RectTransform MinimapZoomLimit;
		public RectTransform MinimapRoot;
		public RectTransform Minimap;
		public float MinimapMobileY;

		[Header("Icons")]
		public RectTransform MinimapIconsRoot;

		public GameObject IconCampTemplate;
		public GameObject IconExitTemplate;
		public GameObject IconQuestTemplate;
		public GameObject IconAltarTemplate;
		public GameObject IconAnvilTemplate;
		public GameObject IconMerchantTemplate;
		public GameObject IconOvenTemplate;
		public GameObject IconEncounterTemplate;

		[Header("Colors")]
		public Color FarmsColor;
		public Color FarmsBorderColor;
		public Color ForestColor;
		public Color ForestBorderColor;
		public Color SwampColor;
		public Color SwampBorderColor;
		public Color WinterColor;
		public Color WinterBorderColor;
		public Color DeadwoodsColor;
		public Color DeadwoodsBorderColor;
		public Color DefaultColor;
		public Color DefaultBorderColor;

		[Header("Properties")]
		public int MapSizeMultiplier = 2;

		/// <summary>
		/// Total padding added to each texture dimension, split evenly between the two sides: 100
		/// leaves a 50-pixel transparent band on every edge.
		/// </summary>
		public int BorderSize = 100;

		public float FogOfWarRange = 50;
		public float UpdateInterval = 0.5f;

		private float timeToNextUpdate;

		/// <summary>
		/// Multiplies both the map image scale and the icon positions, so they stay aligned;
		/// nothing here changes it from 1.
		/// </summary>
		private float RawImageScale = 1;
		/// <summary>
		/// Ranges from 0 to 3; UpdateMinimapSize turns it into half-steps of the base height.
		/// </summary>
		private int zoomLevel = 2;

		private CanvasGroup MinimapRootCanvasGroup;
		private GameObject playerGameObject;
		private bool shouldCreateMinimap;
		private PlayerController playerController;

		private Bounds mapBounds;
		private int mapSizeX;
		private int mapSizeY;

		private Texture2D fogOfWarTexture;
		private RenderTexture fogOfWarTextureRender;

		private Texture2D minimapTexture;
		private RenderTexture bufferBlurHorizontal;
		private RenderTexture bufferBlurVertical;
		private RenderTexture bufferApplyColorRamp;
		private Color minimapFillColor;
		private Color minimapBorderColor;
		private bool isVisible;

		/// <summary>
		/// Identifies this listener when draining persistent events from the bus.
		/// </summary>
		private const string UniqueName = "minimap_manager";
		/// <summary>
		/// Original size of MinimapRoot, with its anchored position stored in the position field;
		/// zoom sizes are derived from its height.
		/// </summary>
		private Rect baseMapSize;

		private bool isMinimapGenerationComplete;

		/// <summary>
		/// Cached once in Start, so Update passes the same delegate instances every frame instead
		/// of converting the method groups on each call.
		/// </summary>
		private YagaBusSystem.FrameEventCallback GenerateMinimap_cb;
		private YagaBusSystem.FrameEventCallback OnNewPlayerSpawned_cb;
		private YagaBusSystem.FrameEventCallback StartTransitionToNewScene_cb;
		private YagaBusSystem.FrameEventCallback EnlargeMinimap_cb;
		private YagaBusSystem.FrameEventCallback ShowMinimap_cb;
		private YagaBusSystem.FrameEventCallback HideMinimap_cb;

		void Start()
		{
			baseMapSize = MinimapRoot.rect;
			baseMapSize.position = MinimapRoot.anchoredPosition;

			// A private copy of the fog material, so the properties set on each update don't
			// change the shared asset.
			fogOfWarMaterial = new Material(UpdateFogOfWarShader);

			shouldCreateMinimap = false;
			isMinimapGenerationComplete = false;

			MinimapRoot.gameObject.SetActive(false);

			MinimapRootCanvasGroup = MinimapRoot.GetComponent<CanvasGroup>();
			MinimapRootCanvasGroup.alpha = 0;

			zoomLevel = 2;

			// With zoomLevel 2 this tweens MinimapRoot to exactly its base height.
			UpdateMinimapSize();

			GenerateMinimap_cb = GenerateMinimap;
			OnNewPlayerSpawned_cb = OnNewPlayerSpawned;
			StartTransitionToNewScene_cb = StartTransitionToNewScene;
			EnlargeMinimap_cb = EnlargeMinimap;
			ShowMinimap_cb = ShowMinimap;
			HideMinimap_cb = HideMinimap;
		}

		void Update()
		{
			// The order matters when several events are handled in one frame: the spawn handler
			// only starts rendering if GenerateMinimap has already created the texture.
			Globals.Instance.Events.ProcessPersistentEvents(Events.GenerateMinimap, UniqueName, GenerateMinimap_cb);
			Globals.Instance.Events.ProcessPersistentEvents(Events.OnNewPlayerSpawned, UniqueName, OnNewPlayerSpawned_cb);
			Globals.Instance.Events.ProcessPersistentEvents(Events.StartTransitionToNewScene, UniqueName, StartTransitionToNewScene_cb);
			Globals.Instance.Events.ProcessPersistentEvents(Events.EnlargeMinimap, UniqueName, EnlargeMinimap_cb);
			Globals.Instance.Events.ProcessPersistentEvents(Events.ShowMinimap, UniqueName, ShowMinimap_cb);
			Globals.Instance.Events.ProcessPersistentEvents(Events.HideMinimap, UniqueName, HideMinimap_cb);

			// Also false while the coroutine is still running, so a half-built texture stays
			// hidden.
			if (CanDisplayMinimap() && isMinimapGenerationComplete)
			{
				CheckPlayerController();
				UpdateFogOfWarTexture();
				UpdatePositionInMinimap();

				if (MinimapRoot.gameObject.activeSelf != isVisible)
				{
					MinimapRoot.gameObject.SetActive(isVisible);
				}

				// Fades in at two alpha units per second, so from 0 it reaches full opacity in
				// about half a second; alpha only ever rises here.
				if (MinimapRootCanvasGroup.alpha < 1)
				{
					MinimapRootCanvasGroup.alpha = MinimapRootCanvasGroup.alpha + Time.deltaTime * 2;
					if (MinimapRootCanvasGroup.alpha > 1)
					{
						MinimapRootCanvasGroup.alpha = 1;
					}
				}
			}
			else
			{
				MinimapRoot.gameObject.SetActive(false);
			}
		}

		private void CheckPlayerController()
		{
			if (playerController == null)
			{
				var player = Globals.Instance.CurentGameState.GetPlayer(0);
				if (player != null)
				{
					playerController = player.GetComponent<PlayerController>();
				}
			}
		}

		/// <summary>
		/// Refines the grid-painted texture over several frames: every interior pixel whose world
		/// point fails the walkability check becomes transparent, then the shaders and icons are
		/// applied and the map is shown.
		/// </summary>
		private System.Collections.IEnumerator RenderMinimapTextureCoroutine()
		{
			// Hidden and marked incomplete first, so Update won't show or position anything until
			// the last step.
			MinimapRoot.gameObject.SetActive(false);
			isMinimapGenerationComplete = false;

			if (minimapTexture == null)
			{
				yield break;
			}

			int loops = 0;
			int widthWithPadding = mapSizeX * MapSizeMultiplier + BorderSize;
			int heightWithPadding = mapSizeY * MapSizeMultiplier + BorderSize;

			// Per-pixel cache indexed by the pixel's offset from the border: 0 means unchecked, 1
			// walkable, 2 non-walkable.
			byte[,] checkedGridPoints = new byte[widthWithPadding - BorderSize / 2 + 1, heightWithPadding - BorderSize / 2 + 1];
			for (int x = 0; x < widthWithPadding; x++)
			{
				for (int y = 0; y < heightWithPadding; y++)
				{
					// Skips the border band; with BorderSize 100 and a 300-pixel width, only x
					// from 51 to 249 is tested, giving offsets 1 to 199.
					if (x <= BorderSize / 2f || x >= widthWithPadding - BorderSize / 2f || y <= BorderSize / 2f || y >= heightWithPadding - BorderSize / 2f)
					{
						continue;
					}

					int a = x - BorderSize / 2;
					int b = y - BorderSize / 2;
					if (checkedGridPoints[a, b] == 0)
					{
						// The last argument sets the spacing to 1/MapSizeMultiplier, one step per
						// pixel.
						Vector2 checkPosition = MapGridHelpers.GridToWorld(mapBounds, a, b, 1f / MapSizeMultiplier);

						if (!YagaPhysics.CheckPointIsWalkable(checkPosition))
						{
							minimapTexture.SetPixel(x, y, Color.clear);
							checkedGridPoints[a, b] = 2; // non-walkable;
						}
						else
						{
							checkedGridPoints[a, b] = 1; // walkable
						}
					}
					else if (checkedGridPoints[a,b] == 2)
					{
						minimapTexture.SetPixel(x, y, Color.clear);
					}
				}

				loops += 1;
				// Yields after every nine columns (the counter passes 8 on the ninth) to spread
				// the physics checks across frames.
				if (loops > 8) 
				{
					loops = 0;
					yield return null;
				}
			}

			// Uploads the edited pixels before the shaders read the texture.
			minimapTexture.Apply();
			Debug.Log("RenderMinimapTexture complete!");

			checkedGridPoints = null;
			yield return null;
			ProcessMinimapVisuals();
			yield return null;
			GatherMinimapIcons();

			// Set only after the icons exist, which lets Update begin centring and fog updates.
			isMinimapGenerationComplete = true;
			MinimapRawImage.texture = minimapTexture;
			MinimapRawImage.SetNativeSize();
			MinimapRoot.gameObject.SetActive(true);
		}

		/// <summary>
		/// Generate a new minimap
		/// </summary>
		/// <param name="eventArgs"></param>
		private void GenerateMinimap(YagaEventArgs eventArgs)
		{
			// eventArgs must be a GenerateMinimapEventArgs; otherwise args is null and reading
			// RegionTag throws.
			var args = eventArgs as GenerateMinimapEventArgs;

			if (minimapTexture != null)
			{
				UnityEngine.Object.Destroy(minimapTexture);
				MinimapRawImage.texture = null;
				minimapTexture = null;
			}

			// Unrecognised tags keep the default colours.
			string tag = args.RegionTag;
			minimapFillColor = DefaultColor;
			minimapBorderColor = DefaultBorderColor;

			if (tag == "farms")
			{
				minimapFillColor = FarmsColor;
				minimapBorderColor = FarmsBorderColor;
			}

			if (tag == "forest")
			{
				minimapFillColor = ForestColor;
				minimapBorderColor = ForestBorderColor;
			}

			if (tag == "winter")
			{
				minimapFillColor = WinterColor;
				minimapBorderColor = WinterBorderColor;
			}

			if (tag == "creepy_forest")
			{
				minimapFillColor = DeadwoodsColor;
				minimapBorderColor = DeadwoodsBorderColor;
			}

			if (tag == "swamp")
			{
				minimapFillColor = SwampColor;
				minimapBorderColor = SwampBorderColor;
			}

			mapBounds = args.MapBounds;

			MapGridData gridData = args.MinimapGridData;
			mapSizeX = gridData.SizeX;
			mapSizeY = gridData.SizeY;

			int widthWithPadding = mapSizeX * MapSizeMultiplier + BorderSize;
			int heightWithPadding = mapSizeY * MapSizeMultiplier + BorderSize;

			// Buffers from a previous map are released and destroyed before being recreated at the
			// new size.
			if (bufferBlurHorizontal)
			{
				bufferBlurHorizontal.Release();
				Object.DestroyImmediate(bufferBlurHorizontal);
				bufferBlurHorizontal = null;
			}

			if (bufferBlurVertical)
			{
				bufferBlurVertical.Release();
				Object.DestroyImmediate(bufferBlurVertical);
				bufferBlurVertical = null;
			}

			if (bufferApplyColorRamp)
			{
				bufferApplyColorRamp.Release();
				Object.DestroyImmediate(bufferApplyColorRamp);
				bufferApplyColorRamp = null;
			}

			TextureFormat format = TextureFormat.ARGB32;
			RenderTextureFormat renderFormat = RenderTextureFormat.ARGB32;

			// All three render targets match the texture size, so the colour-pass result can later
			// be copied back whole.
			minimapTexture = new Texture2D(widthWithPadding, heightWithPadding, format, false);
			bufferApplyColorRamp = new RenderTexture(widthWithPadding, heightWithPadding, 0, renderFormat);
			bufferBlurHorizontal = new RenderTexture(widthWithPadding, heightWithPadding, 0);
			bufferBlurVertical = new RenderTexture(widthWithPadding, heightWithPadding, 0);

			for (int x = 0; x < widthWithPadding; x++)
			{
				for (int y = 0; y < heightWithPadding; y++)
				{
					Color cellColor = Color.clear;
					// Only the interior is painted; border pixels stay clear. Pixels map to cells
					// by integer division: with a border of 50 and a multiplier of 2, x 51 gives
					// cell 0, and x 52 and 53 give cell 1.
					if (x > BorderSize / 2f && x < widthWithPadding - BorderSize / 2f && y > BorderSize / 2f && y < heightWithPadding - BorderSize / 2f)
					{
						MapCellType cellType = gridData[(x - BorderSize / 2) / MapSizeMultiplier, (y - BorderSize / 2) / MapSizeMultiplier];
                        switch (cellType)
                        {
							case MapCellType.Walkable:
							case MapCellType.WalkableClean:
								// Walkable cells become white and everything else stays
								// transparent; the coroutine later blurs and colours this mask.
								cellColor = Color.white;
								break;
                            default:
								break;
                        }
					}
					minimapTexture.SetPixel(x, y, cellColor);
				}
			}

			minimapTexture.Apply();
			// Together with the texture, this flag lets CanDisplayMinimap succeed once a player is
			// known.
			shouldCreateMinimap = true;

			// Same dimensions as the map, so the two images overlay pixel for pixel.
			GenerateFogOfWarTexture(widthWithPadding, heightWithPadding);
		}

		private void ProcessMinimapVisuals()
		{
			// Without blur buffers, the mask goes straight to the colour pass.
			if (bufferBlurHorizontal == null || bufferBlurVertical == null)
			{
				ProcessMinimapVisualsSimple();
				return;
			}

			// Two separable passes with the same radius, horizontal then vertical, soften the hard
			// cell edges.
			SmoothEdgesHorizontalShader.SetFloat("radius", 10);
			SmoothEdgesHorizontalShader.SetFloat("resolution", 1600);
			SmoothEdgesHorizontalShader.SetFloat("hstep", 1);
			SmoothEdgesHorizontalShader.SetFloat("vstep", 0);
			Graphics.Blit(minimapTexture, bufferBlurHorizontal, SmoothEdgesHorizontalShader);

			SmoothEdgesVerticalShader.SetFloat("radius", 10);
			SmoothEdgesVerticalShader.SetFloat("resolution", 1600);
			SmoothEdgesVerticalShader.SetFloat("hstep", 0);
			SmoothEdgesVerticalShader.SetFloat("vstep", 1);
			Graphics.Blit(bufferBlurHorizontal, bufferBlurVertical, SmoothEdgesVerticalShader);

			Material material = new Material(SampleTexturesShader);
			material.SetTexture("_WalkableTex", WalkableTexture);
			material.SetTexture("_NonWalkableTex", NonWalkableTexture);
			material.SetTexture("_BorderGradient", BorderGradient);
			// Texture size in units of 200 pixels, e.g. a 300 by 200 texture gives (1.5, 1).
			material.SetVector("_uvRatio", new Vector4(minimapTexture.width / 200f, minimapTexture.height / 200f));
			material.SetColor("_walkableColor", minimapFillColor);
			material.SetColor("_borderColor", minimapBorderColor);

			Graphics.Blit(bufferBlurVertical, bufferApplyColorRamp, material);
			// Copies the GPU result back into minimapTexture, which the coroutine then assigns to
			// the raw image.
			Graphics.CopyTexture(bufferApplyColorRamp, 0, 0, minimapTexture, 0, 0);
		}

		private void ProcessMinimapVisualsSimple()
		{
			Material material = new Material(SampleTexturesShader);
			material.SetTexture("_WalkableTex", WalkableTexture);
			material.SetTexture("_NonWalkableTex", NonWalkableTexture);
			material.SetTexture("_BorderGradient", BorderGradient);
			material.SetVector("_uvRatio", new Vector4(minimapTexture.width / 200f, minimapTexture.height / 200f));
			material.SetColor("_walkableColor", minimapFillColor);
			material.SetColor("_borderColor", minimapBorderColor);

			Graphics.Blit(minimapTexture, bufferApplyColorRamp, material);
			Graphics.CopyTexture(bufferApplyColorRamp, 0, 0, minimapTexture, 0, 0);
		}

		private void GenerateFogOfWarTexture(int width, int height)
		{
			if (fogOfWarTexture != null)
			{
				UnityEngine.Object.Destroy(fogOfWarTexture);
				fogOfWarTexture = null;
			}

			// Starts fully black; UpdateFogOfWarTexture blends in the player's surroundings.
			fogOfWarTexture = new Texture2D(width, height);
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					fogOfWarTexture.SetPixel(x, y, Color.black);
				}
			}

			fogOfWarTexture.Apply();
			FogOfWarRawImage.texture = fogOfWarTexture;
			FogOfWarRawImage.SetNativeSize();
		}

		private void CleanIcons()
		{
			// Destroy takes effect at the end of the frame, so childCount stays constant while
			// looping by index.
			for (var i = 0; i < MinimapIconsRoot.childCount; ++i)
			{
				var go = MinimapIconsRoot.GetChild(i).gameObject;
				Destroy(go);
			}
		}

		/// <summary>
		/// Search the scene for markers, and create a corresponding icon in the minimap.
		/// </summary>
		private void GatherMinimapIcons()
		{
			CleanIcons();

			// Search for minimap icon markers
			MinimapIconMarker[] markers = UnityEngine.Object.FindObjectsOfType<MinimapIconMarker>();

			// FindObjectsOfType returns only active markers, so inactive ones get no icon.
			foreach (MinimapIconMarker marker in markers)
			{
				AddMinimapIcon(marker.MinimapIcon, marker);
			}
		}

		/// <summary>
		/// Add spot icon to the minimap at a given scene position.
		/// </summary>
		private void AddMinimapIcon(MinimapIconType iconType, MinimapIconMarker sourceMarker)
		{
			// Stop if we have nowhere to spawn
			if (MinimapIconsRoot == null)
			{
				return;
			}

			if (sourceMarker == null)
			{
				return;
			}

			// Determine which icon to use
			GameObject iconToUse = null;
			switch (iconType)
			{
				case MinimapIconType.Camp:
					iconToUse = IconCampTemplate;
					break;

				case MinimapIconType.Exit:
					iconToUse = IconExitTemplate;
					break;

				case MinimapIconType.Quest:
					iconToUse = IconQuestTemplate;
					break;

				case MinimapIconType.Altar:
					iconToUse = IconAltarTemplate;
					break;

				case MinimapIconType.Anvil:
					iconToUse = IconAnvilTemplate;
					break;

				case MinimapIconType.Merchant:
					iconToUse = IconMerchantTemplate;
					break;

				case MinimapIconType.Oven:
					iconToUse = IconOvenTemplate;
					break;

				case MinimapIconType.Encounter:
					iconToUse = IconEncounterTemplate;
					break;

				default:
					iconToUse = null;
					break;
			}

			// Stop if we did not collect an icon
			if (iconToUse == null)
			{
				return;
			}

			GameObject instance = UnityEngine.Object.Instantiate(iconToUse);
			// SetParent keeps the world position by default, so the local position and scale are
			// set afterwards.
			instance.transform.SetParent(MinimapIconsRoot.transform);

			MinimapIconInstance mii = instance.GetComponent<MinimapIconInstance>();
			if (mii != null)
			{
				// Links the icon back to the marker that produced it.
				mii.source = sourceMarker;
			}

			Vector3 currentPosition = sourceMarker.transform.position;
			Vector3 markerPosition = GetMinimapPosition(currentPosition);
			// Placed in padded-texture pixel space, the same space the map image is shifted in.
			instance.transform.localPosition = RawImageScale * markerPosition;
			instance.transform.localScale = Vector3.one;

		}

		/// <summary>
		/// Update minimap graphics each frame to match the player's position.
		/// </summary>
		void UpdatePositionInMinimap()
		{
			// Shifting both images by the negated player position puts the player's pixel at the
			// parent's origin; Update only calls this once CanDisplayMinimap guarantees a player
			// object.
			Vector3 worldOriginMinimapPosition = GetMinimapPosition(playerGameObject.transform.position);

			MinimapRawImage.transform.localScale = RawImageScale * Vector3.one;
			MinimapRawImage.transform.localPosition = RawImageScale * -worldOriginMinimapPosition;

			FogOfWarRawImage.transform.localScale = RawImageScale * Vector3.one;
			FogOfWarRawImage.transform.localPosition = MinimapRawImage.transform.localPosition;
		}

		/// <summary>
		/// Translate a world position to the minimap coordinate space.
		/// </summary>
		private Vector3 GetMinimapPosition(Vector3 worldPosition)
		{
			// Example: bounds min (-50,-30), world (10,20,5), multiplier 2 and border 100 give
			// (60,50,5) times 2 plus 50, i.e. (170,150), with z dropped.
			Vector3 relativeToMapOrigin = worldPosition - mapBounds.min;
			Vector3 toMinimapSize = relativeToMapOrigin * MapSizeMultiplier + BorderSize * 0.5f * Vector3.one;

			toMinimapSize.z = 0;

			return toMinimapSize;
		}

		/// <summary>
		/// Step to the next of four zoom levels, wrapping around.
		/// </summary>
		private void EnlargeMinimap(YagaEventArgs eventArgs)
		{
			if (!CanDisplayMinimap())
			{
				return;
			}

			// Cycles 2, 3, 0, 1 and back to 2.
			zoomLevel++;
			zoomLevel %= 4;

			UpdateMinimapSize();
		}

		/// <summary>
		/// Update mini map size based on zoom level
		/// </summary>
		private void UpdateMinimapSize()
		{
			// Square side of base height times zoomLevel/2: with a base of 400, levels 0 to 3 give
			// 0, 200, 400 and 600.
			float a = baseMapSize.size.y * zoomLevel * 0.5f;

			// DOTween animates the size over half a second with an exponential ease-out.
			MinimapRoot.DOSizeDelta(new Vector2(a, a), 0.5f).SetEase(Ease.OutExpo);
		}

		/// <summary>
		/// Start displaying the minimap
		/// </summary>
		/// <param name="eventArgs"></param>
		private void ShowMinimap(YagaEventArgs eventArgs)
		{
			isVisible = true;
		}

		/// <summary>
		/// Hide the minimap
		/// </summary>
		/// <param name="eventArgs"></param>
		private void HideMinimap(YagaEventArgs eventArgs)
		{
			isVisible = false;
		}

		/// <summary>
		/// Release the minimap resources when leaving the current scene.
		/// </summary>
		private void StartTransitionToNewScene(YagaEventArgs eventArgs)
		{
			// Clearing the player and the flag makes CanDisplayMinimap false until a new map is
			// generated and a player spawns.
			MinimapRoot.gameObject.SetActive(false);
			playerGameObject = null;
			shouldCreateMinimap = false;

			// The fog render target is recreated lazily at the next map's size.
			if (fogOfWarTextureRender != null)
			{
				fogOfWarTextureRender.Release();
				Object.DestroyImmediate(fogOfWarTextureRender);
			}

			fogOfWarTextureRender = null;

			// The blur buffers and the fog texture stay until GenerateMinimap replaces them.
			if (minimapTexture != null)
			{
				UnityEngine.Object.Destroy(minimapTexture);
				MinimapRawImage.texture = null;
				minimapTexture = null;
			}

			CleanIcons();
		}

		/// <summary>
		/// Grab a reference to the player when it spawns.
		/// </summary>
		private void OnNewPlayerSpawned(YagaEventArgs eventArgs)
		{
			var newEvent = eventArgs as PlayerRefEventArgs;
			// eventArgs must be a PlayerRefEventArgs; the player is stored before the check
			// because CanDisplayMinimap needs it.
			playerGameObject = newEvent.Player.gameObject;

			if (CanDisplayMinimap())
			{
				StartCoroutine(RenderMinimapTextureCoroutine());
			}
			else
			{
				MinimapRoot.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Render the fog-of-war texture & shader
		/// </summary>
		private void UpdateFogOfWarTexture()
		{
			// Throttled countdown: with UpdateInterval 0.5 the fog is redrawn about twice a
			// second; the first call runs at once because the timer starts at 0.
			timeToNextUpdate -= Time.deltaTime;
			if (timeToNextUpdate > 0)
            {
				return;
            }

			timeToNextUpdate = UpdateInterval;

			// Created on first use after each transition, sized to the fog texture, and primed
			// with one pass.
			if (fogOfWarTextureRender == null)
			{
				fogOfWarTextureRender = new RenderTexture(fogOfWarTexture.width, fogOfWarTexture.height, 0);

				fogOfWarMaterial.SetVector("_MinimapSize", new Vector4(fogOfWarTexture.width, fogOfWarTexture.height, 0, 0));
				fogOfWarMaterial.SetFloat("_FogOfWarRange", FogOfWarRange);
				Graphics.Blit(fogOfWarTexture, fogOfWarTextureRender, fogOfWarMaterial);
			}

			Vector3 minimapPlayerPosition = GetMinimapPosition(playerGameObject.transform.position);
			fogOfWarMaterial.SetVector("_PlayerPos", minimapPlayerPosition);
			fogOfWarMaterial.SetFloat("_FogOfWarRange", FogOfWarRange);
			Graphics.Blit(fogOfWarTexture, fogOfWarTextureRender, fogOfWarMaterial);
			// Writing the result back into fogOfWarTexture makes it the source of the next pass,
			// so each pass builds on the previous one.
			Graphics.CopyTexture(fogOfWarTextureRender, 0, 0, fogOfWarTexture, 0, 0);

			FogOfWarRawImage.texture = fogOfWarTexture;
		}

		/// <summary>
		/// Assert whether or not we allow displays of the minimap
		/// </summary>
		public bool CanDisplayMinimap()
		{
			// Unity's bool test on playerGameObject is also false once the object has been
			// destroyed.
			return playerGameObject && minimapTexture != null && shouldCreateMinimap;
		}
	}
}
