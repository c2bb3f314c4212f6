/*
 * Plays a sequence of campaign announcement screens, one for each campaign bit that is set, and
 * then reports completion through a callback. GetCampaignDialogState builds a bitmask of the
 * campaigns whose schedules are active at the current game time. StartScene stores that mask in
 * state, and NextState picks the highest-priority remaining bit and sets the matching START step.
 * Update then moves each screen through its start, fade-in, fade-out and wait steps. Along the way
 * it loads the picture from a numbered asset bundle and writes schedule text to labels. A tap
 * through OnClickScreen ends the wait, the END step clears the bit and NextState chooses the next
 * screen, until EndScene invokes the callback and returns the component to idle.
 */
using UnityEngine;
using System;
using Quarolia.DataDefine;
using DataTable;
using Quarolia.Utility;
using Quarolia.DataAccess;

/// <summary>
/// Elements are hidden by moving them to INVISIBLE_LAYER and shown by giving them this object's own
/// layer, not by toggling their active state. Only imageTouch is also activated and deactivated.
/// </summary>
public class CampaignInfoDialog : MonoBehaviour
{
	/// <summary>
	/// Shows the campaign picture. Its material's mainTexture is replaced when each screen starts,
	/// and OnDestroy sets it to null before the bundle is unloaded.
	/// </summary>
	public GameObject imageObject;
	/// <summary>
	/// Overlay whose material alpha follows fade. NextState sets the alpha to 1 when a screen is
	/// chosen, and the FADE_OUT step ramps it to 0 to uncover the picture.
	/// </summary>
	public GameObject imageFade;
	/// <summary>
	/// Touch prompt that blinks during a WAIT step. It is hidden and deactivated as soon as the
	/// fade-out completes.
	/// </summary>
	public GameObject imageTouch;

	/// <summary>
	/// One schedule label per campaign kind. A START step writes the text, and the FADE_IN step
	/// moves only the current screen's label to the visible layer.
	/// </summary>
	public Label labelExpSchedule;
	public Label labelExpSuppleSchedule;
	public Label labelExp3SuppleSchedule;
	public Label labelSilverGachaSchedule;
	public Label labelCupStaminaSchedule;
	public Label labelNightCupSchedule;
	public Label labelFriendSchedule;
	public Label labelPremiumGachaSchedule;
	/// <summary>
	/// Receives end-date text on the premium gacha and tie-up screens when their schedule row
	/// exists, and null on every other screen.
	/// </summary>
	public CampaignEndAtView endAtView;

	/// <summary>
	/// Bitmask of the campaigns still to be shown, using the DIALOG_TYPE values. Zero means idle,
	/// and StartScene accepts a new mask only while it is zero.
	/// </summary>
	private int state;
	private STEP step;
	/// <summary>
	/// Set once a screen has finished fading out. OnClickScreen acts only while it is true and
	/// clears it.
	/// </summary>
	private bool isWait;
	/// <summary>
	/// Current alpha of imageFade. The fade steps clamp it to the range 0 to 1.
	/// </summary>
	private float fade;
	/// <summary>
	/// Multiplier for the fade-out rate. At 3.0 per second, the overlay goes from alpha 1 to 0 in
	/// about a third of a second.
	/// </summary>
	private float speed = 3.0f;
	/// <summary>
	/// Seconds until the touch prompt next toggles: 2 before its first appearance, then 1 between
	/// blinks.
	/// </summary>
	private float wait;

	/// <summary>
	/// Each value is a single bit that matches the state mask. Its Label is the key of a game
	/// constant holding the campaign schedule id, read through GetLabel. GACHA_IMAGE never becomes
	/// a state bit itself; when its schedule is active, it sets the FRIENDPOINT bit instead.
	/// </summary>
	public enum DIALOG_TYPE
	{
		NONE = 0,
		[Label("CAMPAIGN_TYPE_VIEW_EXP")]
		LEVELUP = 0x0001,
		[Label("FRIENDPOINT_POINT_CAMPAIGN")]
		FRIENDPOINT = 0x0002,
		[Label("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE")]
		EXP_SUPPLE	= 0x0004,
		[Label("CAMPAIGN_TYPE_VIEW_SILVER_GACHA")]
		SILVER_GACHA = 0x0008,
		[Label("CAMPAIGN_TYPE_VIEW_CUP_STAMINA")]
		CUP_STAMINA = 0x0010,
		[Label("CAMPAIGN_TYPE_VIEW_NIGHT_CUP")]
		NIGHT_CUP = 0x0020,
		[Label("CAMPAIGN_TYPE_VIEW_EXP3_SUPPLE")]
		EXP3_SUPPLE = 0x0040,
		[Label("CAMPAIGN_TYPE_VIEW_PREMIUM_GACHA")]
		PREMIUM_GACHA = 0x0080,
		[Label("CAMPAIGN_TYPE_VIEW_TIE_UP")]
		TIE_UP = 0x0100,
		[Label("CAMPAIGN_TYPE_VIEW_GACHA")]
		GACHA_IMAGE = 0x0200,
	}

	/// <summary>
	/// Each campaign runs START, then SETUP for silver gacha and tie-up only, then FADE_IN,
	/// FADE_OUT, WAIT and END. The order of this enum is not the display order, which NextState
	/// decides.
	/// </summary>
	private enum STEP
	{
		NONE,
		LEVELUP_START,
		LEVELUP_FADE_IN,
		LEVELUP_FADE_OUT,
		LEVELUP_WAIT,
		LEVELUP_END,

		EXP_SUPPLE_START,
		EXP_SUPPLE_FADE_IN,
		EXP_SUPPLE_FADE_OUT,
		EXP_SUPPLE_WAIT,
		EXP_SUPPLE_END,

		SILVER_GACHA_START,
		SILVER_GACHA_SETUP,
		SILVER_GACHA_FADE_IN,
		SILVER_GACHA_FADE_OUT,
		SILVER_GACHA_WAIT,
		SILVER_GACHA_END,

		CUP_STAMINA_START,
		CUP_STAMINA_FADE_IN,
		CUP_STAMINA_FADE_OUT,
		CUP_STAMINA_WAIT,
		CUP_STAMINA_END,

		NIGHT_CUP_START,
		NIGHT_CUP_FADE_IN,
		NIGHT_CUP_FADE_OUT,
		NIGHT_CUP_WAIT,
		NIGHT_CUP_END,

		FRIENDPOINT_START,
		FRIENDPOINT_FADE_IN,
		FRIENDPOINT_FADE_OUT,
		FRIENDPOINT_WAIT,
		FRIENDPOINT_END,

		EXP3_SUPPLE_START,
		EXP3_SUPPLE_FADE_IN,
		EXP3_SUPPLE_FADE_OUT,
		EXP3_SUPPLE_WAIT,
		EXP3_SUPPLE_END,

		PREMIUM_GACHA_START,
		PREMIUM_GACHA_FADE_IN,
		PREMIUM_GACHA_FADE_OUT,
		PREMIUM_GACHA_WAIT,
		PREMIUM_GACHA_END,

		TIE_UP_START,
		TIE_UP_SETUP,
		TIE_UP_FADE_IN,
		TIE_UP_FADE_OUT,
		TIE_UP_WAIT,
		TIE_UP_END,

		END,
	}

	/// <summary>
	/// EndScene calls this with 0 once every queued screen has been shown.
	/// </summary>
	public delegate void Callback(int _result);
	private Callback callback;

	/// <summary>
	/// Texture names inside the campaign bundles. The {0} forms take a schedule's target_id, and
	/// the silver gacha and tie-up names have imageID appended.
	/// </summary>
	private static string LEVELUP_CAMPAIGN_IMAGE_PATH = "uiCampaignLevelup";
	private static string EXP_SUPPLE_CAMPAIGN_IMAGE_PATH = "uiCampaignExp2xSupple";
	private static string EXP_SUPPLE_CAMPAIGN_IMAGE_PATH2 = "uiCampaignExp2xSupple{0}";
	private static string EXP3_SUPPLE_CAMPAIGN_IMAGE_PATH = "uiCampaignExp3xSupple";
	private static string EXP3_SUPPLE_CAMPAIGN_IMAGE_PATH2 = "uiCampaignExp3xSupple{0}";
	private static string SILVER_GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignSilverGacha";
	private static string CUP_STAMINA_CAMPAIGN_IMAGE_PATH = "uiCampaignCupStamina";
	private static string NIGHT_CUP_CAMPAIGN_IMAGE_PATH = "uiCampaignNightCup";
	private static string GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignGacha";
	private static string PREMIUM_GACHA_CAMPAIGN_IMAGE_PATH = "uiCampaignPremiumGacha";
	private static string TIE_UP_CAMPAIGN_IMAGE_PATH = "uiCampaignTieup";

	/// <summary>
	/// Prefix of the local bundle name. LoadAssetBundle appends the id read from a game constant,
	/// so id 5 loads "campaign5".
	/// </summary>
	private static string ASSETBUNDLE_FILE = "campaign";
	/// <summary>
	/// Layer that elements are moved to while hidden. They become visible again by taking this
	/// object's layer.
	/// </summary>
	private static int INVISIBLE_LAYER = 28;

	/// <summary>
	/// The one bundle shared by all screens. bundle_id records which id it came from, so
	/// consecutive screens that resolve to the same id skip reloading.
	/// </summary>
	private AssetBundle bundle = null;
	private int bundle_id = 0;
	private int imageID;

	public void Awake()
	{
	}

	/// <summary>
	/// Detaches the texture before unloading the bundle, then frees unused assets and runs a
	/// collection. If no bundle is held, only the texture is cleared.
	/// </summary>
	public void OnDestroy()
	{
		if (this.imageObject != null)
		{
			this.imageObject.renderer.material.mainTexture = null;
		}

		if (this.bundle != null)
		{
			AssetBundleLoader.UnLoadCurrentAssetBundle();
			this.bundle = null;
			Resources.UnloadUnusedAssets();
			MemoryUtility.SystemGC();
		}
	}

	// Use this for initialization
	public void Start()
	{
	}

	// Update is called once per frame
	public void Update()
	{
		// Idle: no scene has been started, or EndScene has already reset the component.
		if (this.state == 0 && this.step == STEP.NONE)
		{
			return;
		}

		float deltaTime = Time.deltaTime;
		// Game time, used by the START steps to look up which schedule rows are active now.
		DateTime now = GameStateManager.GetCurrentTime();

		switch (this.step)
		{
		case STEP.NONE:
			break;
		case STEP.LEVELUP_START:
			{
				// Everything is hidden first, so the previous screen's picture and label do not
				// stay visible under the new one.
				this.SetLayerInvisible();

				// The current bundle is reused if this constant resolves to the same id as the
				// last load.
				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_EXP_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					// If no bundle could be loaded, the texture is left as it was.
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, LEVELUP_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;
				}

				if (this.labelExpSchedule != null)
				{
					// The constant supplies the schedule id, and GetExpCampaignTime turns that
					// schedule into the label text for the current time.
					int id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP").intValue;
					this.labelExpSchedule.Text = CampaginSchedulesDataManager.GetExpCampaignTime(now, id);
				}

				this.endAtView.SetUpDate(null);

				// Starting at 1 makes FADE_IN finish on its first frame. The picture is therefore
				// revealed under a fully opaque overlay, and only the fade-out is actually
				// visible.
				this.fade = 1.0f;
				this.step = STEP.LEVELUP_FADE_IN;
			}
			break;
		case STEP.LEVELUP_FADE_IN:
			{
				this.fade += deltaTime;
				if (this.fade > 1)
				{
					this.fade = 1;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					// The picture and this screen's label are revealed by giving them this
					// object's layer while the overlay is still opaque.
					this.imageObject.layer = this.gameObject.layer;
					this.labelExpSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.LEVELUP_FADE_OUT;
				}
			}
			break;
		case STEP.LEVELUP_FADE_OUT:
			{
				// At 60 frames per second, each frame removes 3/60 = 0.05, so the alpha reaches 0
				// after 20 frames.
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				// The overlay is fully clear: hide the touch prompt, start a 2-second delay and
				// allow taps to end the screen.
				if (this.fade <= 0)
				{
					this.step = STEP.LEVELUP_WAIT;
					this.wait = 2;
					this.imageTouch.DeactivateChildren(false);
					this.imageTouch.SetActiveRecursively(false);
					this.isWait = true;
				}
			}
			break;
		case STEP.LEVELUP_WAIT:
			this.wait -= deltaTime;
			if (this.wait <= 0)
			{
				// Flips the prompt's active state each time the countdown expires. It appears at 2
				// s, hides at 3 s, shows again at 4 s, and keeps toggling until a tap.
				this.imageTouch.DeactivateChildren(!this.imageTouch.active);
				this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
				// SetLayerInvisible moved the prompt to INVISIBLE_LAYER, so it also needs this
				// object's layer to be seen.
				this.imageTouch.layer = this.gameObject.layer;
				this.wait = 1.0f;
			}
			break;
		case STEP.LEVELUP_END:
			// XOR clears the bit, because NextState chose this screen only while the bit was set.
			// For example, state 0x0005 becomes 0x0004, and EXP_SUPPLE runs next.
			this.state ^= 0x0001;
			this.NextState();
			break;

		case STEP.EXP_SUPPLE_START:
			{
				// The step defaults to END, so if no schedule row is active, the next frame clears
				// the bit and moves on without showing anything.
				this.step = STEP.EXP_SUPPLE_END;

				int exp_supple_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE").intValue;
				// A null result means no row of this schedule is active at now.
				CampaginSchedulesData exp_supple_data = CampaginSchedulesDataManager.GetSchduleData(now, exp_supple_id);
				if (exp_supple_data != null)
				{
					this.SetLayerInvisible();

					// A second, active schedule selects a variant picture. With target_id 2, the
					// name becomes uiCampaignExp2xSupple2.
					int upper_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_CONFICIENT_UP").intValue;
					CampaginSchedulesData upper_data = CampaginSchedulesDataManager.GetSchduleData(now, upper_id);
					string path = EXP_SUPPLE_CAMPAIGN_IMAGE_PATH;
					if (upper_data != null)
					{
						path = string.Format(EXP_SUPPLE_CAMPAIGN_IMAGE_PATH2, upper_data.target_id);
					}

					this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_EXP_SUPPLE_ASSETBUNDLE_ID");
					if (this.bundle != null)
					{
						this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, path, typeof(Texture2D)) as Texture2D;
					}

					if (this.labelExpSuppleSchedule != null)
					{
						// This label shows the schedule row's own text instead of a formatted
						// time.
						this.labelExpSuppleSchedule.Text = exp_supple_data.text;
					}

					this.endAtView.SetUpDate(null);

					this.fade = 1.0f;
					this.step = STEP.EXP_SUPPLE_FADE_IN;
				}
			}
			break;
		case STEP.EXP_SUPPLE_FADE_IN:
			{
				this.fade += deltaTime;
				if (this.fade > 1)
				{
					this.fade = 1;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					this.labelExpSuppleSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.EXP_SUPPLE_FADE_OUT;
				}
			}
			break;
		case STEP.EXP_SUPPLE_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade <= 0)
				{
					this.step = STEP.EXP_SUPPLE_WAIT;
					this.wait = 2;
					this.imageTouch.DeactivateChildren(false);
					this.imageTouch.SetActiveRecursively(false);
					this.isWait = true;
				}
			}
			break;
		case STEP.EXP_SUPPLE_WAIT:
			this.wait -= deltaTime;
			if (this.wait <= 0)
			{
				this.imageTouch.DeactivateChildren(!this.imageTouch.active);
				this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
				this.imageTouch.layer = this.gameObject.layer;
				this.wait = 1.0f;
			}
			break;
		case STEP.EXP_SUPPLE_END:
			this.state ^= 0x0004;
			this.NextState();
			break;

		case STEP.EXP3_SUPPLE_START:
			{
				// Same flow as EXP_SUPPLE, using the exp3 schedule, label and picture names.
				this.step = STEP.EXP3_SUPPLE_END;

				int exp3_supple_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_EXP3_SUPPLE").intValue;
				CampaginSchedulesData exp3_supple_data = CampaginSchedulesDataManager.GetSchduleData(now, exp3_supple_id);
				if (exp3_supple_data != null)
				{
					this.SetLayerInvisible();

					int upper_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_CONFICIENT_UP").intValue;
					CampaginSchedulesData upper_data = CampaginSchedulesDataManager.GetSchduleData(now, upper_id);
					string path = EXP3_SUPPLE_CAMPAIGN_IMAGE_PATH;
					if (upper_data != null)
					{
						path = string.Format(EXP3_SUPPLE_CAMPAIGN_IMAGE_PATH2, upper_data.target_id);
					}

					this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_EXP3_SUPPLE_ASSETBUNDLE_ID");
					if (this.bundle != null)
					{
						this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, path, typeof(Texture2D)) as Texture2D;
					}

					if (this.labelExp3SuppleSchedule != null)
					{
						this.labelExp3SuppleSchedule.Text = exp3_supple_data.text;
					}

					this.endAtView.SetUpDate(null);

					this.fade = 1.0f;
					this.step = STEP.EXP3_SUPPLE_FADE_IN;
				}
			}
			break;
		case STEP.EXP3_SUPPLE_FADE_IN:
			{
				this.fade += deltaTime;
				if (this.fade > 1)
				{
					this.fade = 1;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					this.labelExp3SuppleSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.EXP3_SUPPLE_FADE_OUT;
				}
			}
			break;
		case STEP.EXP3_SUPPLE_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade <= 0)
				{
					this.step = STEP.EXP3_SUPPLE_WAIT;
					this.wait = 2;
					this.imageTouch.DeactivateChildren(false);
					this.imageTouch.SetActiveRecursively(false);
					this.isWait = true;
				}
			}
			break;
		case STEP.EXP3_SUPPLE_WAIT:
			this.wait -= deltaTime;
			if (this.wait <= 0)
			{
				this.imageTouch.DeactivateChildren(!this.imageTouch.active);
				this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
				this.imageTouch.layer = this.gameObject.layer;
				this.wait = 1.0f;
			}
			break;
		case STEP.EXP3_SUPPLE_END:
			this.state ^= 0x0040;
			this.NextState();
			break;


		case STEP.SILVER_GACHA_START:
			{
				// Defaults to END when the schedule is inactive. Otherwise, target_id is stored so
				// that SETUP can build the picture name on the next frame.
				this.step = STEP.SILVER_GACHA_END;

				this.imageID = 0;
				int silver_gacha_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_SILVER_GACHA").intValue;
				CampaginSchedulesData silver_gacha_data = CampaginSchedulesDataManager.GetSchduleData(now, silver_gacha_id);
				if (silver_gacha_data != null)
				{
					this.imageID = silver_gacha_data.target_id;
					if (this.labelSilverGachaSchedule != null)
					{
						this.labelSilverGachaSchedule.Text = silver_gacha_data.text;
					}
					this.step = STEP.SILVER_GACHA_SETUP;
				}
			}
			break;
		case STEP.SILVER_GACHA_SETUP:
			{
				// Runs one frame after START. The picture name is the prefix plus imageID, so
				// imageID 3 gives uiCampaignSilverGacha3.
				this.SetLayerInvisible();

				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_SILVER_GACHA_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, SILVER_GACHA_CAMPAIGN_IMAGE_PATH + this.imageID, typeof(Texture2D)) as Texture2D;
				}
				this.endAtView.SetUpDate(null);

				this.fade = 1.0f;
				this.step = STEP.SILVER_GACHA_FADE_IN;
			}
			break;
        case STEP.SILVER_GACHA_FADE_IN:
            {
                this.fade += deltaTime;
                if (this.fade > 1)
                {
                    this.fade = 1;
                }

                Color c = this.imageFade.renderer.material.color;
                c.a = this.fade;
                this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					this.labelSilverGachaSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.SILVER_GACHA_FADE_OUT;
				}
			}
			break;
		case STEP.SILVER_GACHA_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				if (this.fade <= 0)
				{
                    this.step = STEP.SILVER_GACHA_WAIT;
                    this.wait = 2;
                    this.imageTouch.DeactivateChildren(false);
                    this.imageTouch.SetActiveRecursively(false);
                    this.isWait = true;

				}
			}
			break;
        case STEP.SILVER_GACHA_WAIT:
            this.wait -= deltaTime;
            if(this.wait <= 0)
            {
                this.imageTouch.DeactivateChildren(!this.imageTouch.active);
                this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
                this.imageTouch.layer = this.gameObject.layer;
                this.wait = 1.0f;
            }
            break;
		case STEP.SILVER_GACHA_END:
			this.state ^= 0x0008;
			this.NextState();
			break;

		case STEP.PREMIUM_GACHA_START:
			{
				// This screen does not check the schedule before showing. It always loads the
				// picture, and the schedule row only decides whether endAtView gets text or null.
				this.SetLayerInvisible();

				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_PREMIUM_GACHA_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, PREMIUM_GACHA_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;
				}

				int premium_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_PREMIUM_GACHA").intValue;
				CampaginSchedulesData premium_data = CampaginSchedulesDataManager.GetSchduleData(now, premium_id);
				if (premium_data != null)
				{
					this.endAtView.SetUpDate(premium_data.text);
				}
				else
				{
					this.endAtView.SetUpDate(null);
				}

				this.fade = 1.0f;
				this.step = STEP.PREMIUM_GACHA_FADE_IN;
			}
			break;
        case STEP.PREMIUM_GACHA_FADE_IN:
            {
                this.fade += deltaTime;
                if (this.fade > 1)
                {
                    this.fade = 1;
                }

                Color c = this.imageFade.renderer.material.color;
                c.a = this.fade;
                this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					this.labelPremiumGachaSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.PREMIUM_GACHA_FADE_OUT;
				}
			}
			break;
		case STEP.PREMIUM_GACHA_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				if (this.fade <= 0)
				{
                    this.step = STEP.PREMIUM_GACHA_WAIT;
                    this.wait = 2;
                    this.imageTouch.DeactivateChildren(false);
                    this.imageTouch.SetActiveRecursively(false);
                    this.isWait = true;

				}
			}
			break;
        case STEP.PREMIUM_GACHA_WAIT:
            this.wait -= deltaTime;
            if(this.wait <= 0)
            {
                this.imageTouch.DeactivateChildren(!this.imageTouch.active);
                this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
                this.imageTouch.layer = this.gameObject.layer;
                this.wait = 1.0f;
            }
            break;
		case STEP.PREMIUM_GACHA_END:
			this.state ^= 0x0080;
			this.NextState();
			break;

		case STEP.TIE_UP_START:
			{
				// Falls back to END when no tie-up schedule is active. The end date is set here
				// because SETUP does not touch endAtView.
				this.step = STEP.TIE_UP_END;

				this.imageID = 0;
				int tie_up_id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_TIE_UP").intValue;
				CampaginSchedulesData tie_up_data = CampaginSchedulesDataManager.GetSchduleData(now, tie_up_id);
				if (tie_up_data != null)
				{
					this.imageID = tie_up_data.target_id;
					this.step = STEP.TIE_UP_SETUP;

					this.endAtView.SetUpDate(tie_up_data.text);
				}
				else
				{
					this.endAtView.SetUpDate(null);
				}
			}
			break;
		case STEP.TIE_UP_SETUP:
			{
				// The picture name is the prefix plus imageID, for example uiCampaignTieup7 for id
				// 7.
				this.SetLayerInvisible();

				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_TIE_UP_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, TIE_UP_CAMPAIGN_IMAGE_PATH + this.imageID, typeof(Texture2D)) as Texture2D;
				}

				this.fade = 1.0f;
				this.step = STEP.TIE_UP_FADE_IN;
			}
			break;
		case STEP.TIE_UP_FADE_IN:
			{
				this.fade += deltaTime;
				if (this.fade > 1)
				{
					this.fade = 1;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					// Only the picture is revealed; this screen has no schedule label.
					this.imageObject.layer = this.gameObject.layer;

					this.step = STEP.TIE_UP_FADE_OUT;
				}
			}
			break;
		case STEP.TIE_UP_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				if (this.fade <= 0)
				{
                    this.step = STEP.TIE_UP_WAIT;
                    this.wait = 2;
                    this.imageTouch.DeactivateChildren(false);
                    this.imageTouch.SetActiveRecursively(false);
                    this.isWait = true;
				}
			}
			break;
		case STEP.TIE_UP_WAIT:
			this.wait -= deltaTime;
			if(this.wait <= 0)
			{
				this.imageTouch.DeactivateChildren(!this.imageTouch.active);
				this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
				this.imageTouch.layer = this.gameObject.layer;
				this.wait = 1.0f;
			}
			break;
		case STEP.TIE_UP_END:
			this.state ^= 0x0100;
			this.NextState();
			break;

		case STEP.CUP_STAMINA_START:
			{
				// Like the level-up screen, this shows without checking a schedule row.
				// GetExpCampaignTime formats the schedule time for the label.
				this.SetLayerInvisible();

				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_CUP_STAMINA_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, CUP_STAMINA_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;
				}

				if (this.labelCupStaminaSchedule != null)
				{
					int id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_CUP_STAMINA").intValue;
					this.labelCupStaminaSchedule.Text = CampaginSchedulesDataManager.GetExpCampaignTime(now, id);
				}

				this.endAtView.SetUpDate(null);

				this.fade = 1.0f;
				this.step = STEP.CUP_STAMINA_FADE_IN;
			}
			break;
        case STEP.CUP_STAMINA_FADE_IN:
            {
                this.fade += deltaTime;
                if (this.fade > 1)
                {
                    this.fade = 1;
                }

                Color c = this.imageFade.renderer.material.color;
                c.a = this.fade;
                this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					this.labelCupStaminaSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.CUP_STAMINA_FADE_OUT;
				}
			}
			break;
		case STEP.CUP_STAMINA_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				if (this.fade <= 0)
				{
                    this.step = STEP.CUP_STAMINA_WAIT;
                    this.wait = 2;
                    this.imageTouch.DeactivateChildren(false);
                    this.imageTouch.SetActiveRecursively(false);
                    this.isWait = true;

				}
			}
			break;
        case STEP.CUP_STAMINA_WAIT:
            this.wait -= deltaTime;
            if(this.wait <= 0)
            {
                this.imageTouch.DeactivateChildren(!this.imageTouch.active);
                this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
                this.imageTouch.layer = this.gameObject.layer;
                this.wait = 1.0f;
            }
            break;
		case STEP.CUP_STAMINA_END:
			this.state ^= 0x0010;
			this.NextState();
			break;

		case STEP.NIGHT_CUP_START:
			{
				// Same flow as the cup stamina screen, using the night cup bundle, picture and
				// schedule.
				this.SetLayerInvisible();

				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_NIGHT_CUP_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, NIGHT_CUP_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;
				}

				if (this.labelCupStaminaSchedule != null)
				{
					int id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get("CAMPAIGN_TYPE_VIEW_NIGHT_CUP").intValue;
					this.labelNightCupSchedule.Text = CampaginSchedulesDataManager.GetExpCampaignTime(now, id);
				}

				this.endAtView.SetUpDate(null);

				this.fade = 1.0f;
				this.step = STEP.NIGHT_CUP_FADE_IN;
			}
			break;
		case STEP.NIGHT_CUP_FADE_IN:
			{
				this.fade += deltaTime;
				if (this.fade > 1)
				{
					this.fade = 1;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					this.labelNightCupSchedule.gameObject.layer = this.gameObject.layer;
					this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;

					this.step = STEP.NIGHT_CUP_FADE_OUT;
				}
			}
			break;
		case STEP.NIGHT_CUP_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				if (this.fade <= 0)
				{
					this.step = STEP.NIGHT_CUP_WAIT;
					this.wait = 2;
					this.imageTouch.DeactivateChildren(false);
					this.imageTouch.SetActiveRecursively(false);
					this.isWait = true;

				}
			}
			break;
		case STEP.NIGHT_CUP_WAIT:
			this.wait -= deltaTime;
			if (this.wait <= 0)
			{
				this.imageTouch.DeactivateChildren(!this.imageTouch.active);
				this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
				this.imageTouch.layer = this.gameObject.layer;
				this.wait = 1.0f;
			}
			break;
		case STEP.NIGHT_CUP_END:
			this.state ^= 0x0020;
			this.NextState();
			break;

		case STEP.FRIENDPOINT_START:
			{
				// This bit is also set by an active GACHA_IMAGE campaign, and the screen uses the
				// gacha bundle and picture. Clearing isWait here means taps do nothing until this
				// fade-out finishes.
				this.SetLayerInvisible();

				this.LoadAssetBundle("CAMPAIGN_TYPE_VIEW_GACHA_ASSETBUNDLE_ID");
				if (this.bundle != null)
				{
					this.imageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(this.bundle, GACHA_CAMPAIGN_IMAGE_PATH, typeof(Texture2D)) as Texture2D;
				}

				this.endAtView.SetUpDate(null);

				this.fade = 1.0f;
				this.isWait = false;
				this.step = STEP.FRIENDPOINT_FADE_IN;
			}
			break;
		case STEP.FRIENDPOINT_FADE_IN:
			{
				this.fade += deltaTime;
				if (this.fade > 1)
				{
					this.fade = 1;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;

				if (this.fade >= 1)
				{
					this.imageObject.layer = this.gameObject.layer;
					// The reverse of the other screens: the exp label is hidden and the friend
					// label is shown.
					this.labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
					this.labelFriendSchedule.gameObject.layer = this.gameObject.layer;

					this.step = STEP.FRIENDPOINT_FADE_OUT;
				}
			}
			break;
		case STEP.FRIENDPOINT_FADE_OUT:
			{
				this.fade -= deltaTime * this.speed;
				if (this.fade < 0)
				{
					this.fade = 0;
				}

				Color c = this.imageFade.renderer.material.color;
				c.a = this.fade;
				this.imageFade.renderer.material.color = c;
				if (this.fade <= 0)
				{
					this.step = STEP.FRIENDPOINT_WAIT;
					this.wait = 2;
					this.imageTouch.DeactivateChildren(false);
					this.imageTouch.SetActiveRecursively(false);
					this.isWait = true;

				}
			}
			break;
		case STEP.FRIENDPOINT_WAIT:
			this.wait -= deltaTime;
			if (this.wait <= 0)
			{
				this.imageTouch.DeactivateChildren(!this.imageTouch.active);
				this.imageTouch.SetActiveRecursively(!this.imageTouch.active);
				this.imageTouch.layer = this.gameObject.layer;
				this.wait = 1.0f;
			}
			break;
		case STEP.FRIENDPOINT_END:
			this.state ^= 0x0002;
			this.NextState();
			break;

		case STEP.END:
			// No bits remain, so EndScene reports completion and returns the component to idle.
			this.EndScene();
			break;
		}
	}

	/// <summary>
	/// Moves the picture, all eight labels and the touch prompt to INVISIBLE_LAYER. endAtView is
	/// not touched. Each START or SETUP step calls this before revealing only its own elements.
	/// </summary>
	private void SetLayerInvisible()
	{
		this.imageObject.layer = INVISIBLE_LAYER;
		this.labelExpSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelExpSuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelExp3SuppleSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelSilverGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelCupStaminaSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelFriendSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelNightCupSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.labelPremiumGachaSchedule.gameObject.layer = INVISIBLE_LAYER;
		this.imageTouch.layer = INVISIBLE_LAYER;
	}

	/// <summary>
	/// Picks the next screen by testing bits in a fixed priority that differs from the bit order:
	/// level-up, exp supple, exp3 supple, cup stamina, night cup, silver gacha, premium gacha,
	/// tie-up, then friend point. For state 0x000A, silver gacha (0x0008) runs first and friend
	/// point (0x0002) after it.
	/// </summary>
	public void NextState()
	{
		if ((this.state & 0x0001) != 0)
		{
			this.step = STEP.LEVELUP_START;
		}
		else if ((this.state & 0x0004) != 0)
		{
			this.step = STEP.EXP_SUPPLE_START;
		}
		else if ((this.state & 0x0040) != 0)
		{
			this.step = STEP.EXP3_SUPPLE_START;
		}
		else if ((this.state & 0x0010) != 0)
		{
			this.step = STEP.CUP_STAMINA_START;
		}
		else if ((this.state & 0x0020) != 0)
		{
			this.step = STEP.NIGHT_CUP_START;
		}
		else if ((this.state & 0x0008) != 0)
		{
			this.step = STEP.SILVER_GACHA_START;
		}
		else if ((this.state & 0x0080) != 0)
		{
			this.step = STEP.PREMIUM_GACHA_START;
		}
		else if ((this.state & 0x0100) != 0)
		{
			this.step = STEP.TIE_UP_START;
		}
		else if ((this.state & 0x0002) != 0)
		{
			this.step = STEP.FRIENDPOINT_START;
		}
		else
		{
			this.step = STEP.END;
		}

		// Covers the picture with an opaque overlay before the next START swaps its texture. At
		// END the overlay is left as it is.
		if (this.step != STEP.END)
		{
			Color c = this.imageFade.renderer.material.color;
			c.a = 1;
			this.imageFade.renderer.material.color = c;
		}
	}

	/// <summary>
	/// Accepts a mask only when idle and nonzero. Otherwise it returns false and leaves the running
	/// sequence and its callback untouched. The first screen's START runs on a later Update.
	/// </summary>
	public bool StartScene(int _state, Callback _callback)
	{
		if (this.state == 0 && _state != 0)
		{
			this.state = _state;
			this.callback = _callback;
			this.NextState();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Invokes the callback, if one was given, with 0. It then resets state and step to the idle
	/// pair that Update checks before doing any work.
	/// </summary>
	private void EndScene()
	{
		if (this.callback != null)
		{
			this.callback(0);
		}
		this.state = 0;
		this.step = STEP.NONE;
	}

	/// <summary>
	/// Turns a tap during a WAIT step into that screen's END step. Whenever isWait is set, it is
	/// cleared, so a second tap before the next wait does nothing.
	/// </summary>
	private void OnClickScreen()
	{
		if (this.isWait == true)
		{
			if (this.step == STEP.LEVELUP_WAIT)
			{
				this.step = STEP.LEVELUP_END;
			}
			else if (this.step == STEP.EXP_SUPPLE_WAIT)
			{
				this.step = STEP.EXP_SUPPLE_END;
			}
			else if (this.step == STEP.SILVER_GACHA_WAIT)
			{
				this.step = STEP.SILVER_GACHA_END;
			}
			else if (this.step == STEP.CUP_STAMINA_WAIT)
			{
				this.step = STEP.CUP_STAMINA_END;
			}
			else if (this.step == STEP.NIGHT_CUP_WAIT)
			{
				this.step = STEP.NIGHT_CUP_END;
			}
			else if (this.step == STEP.EXP3_SUPPLE_WAIT)
			{
				this.step = STEP.EXP3_SUPPLE_END;
			}
			else if (this.step == STEP.PREMIUM_GACHA_WAIT)
			{
				this.step = STEP.PREMIUM_GACHA_END;
			}
			else if (this.step == STEP.TIE_UP_WAIT)
			{
				this.step = STEP.TIE_UP_END;
			}
			else if (this.step == STEP.FRIENDPOINT_WAIT)
			{
				this.step = STEP.FRIENDPOINT_END;
			}

			this.isWait = false;
		}
	}

	/// <summary>
	/// Resolves the type's Label to a game constant and uses its intValue as a schedule id. It
	/// reports whether that schedule has a row active at the current game time. Any exception from
	/// these lookups is swallowed and yields false.
	/// </summary>
	private static bool IsShowCampaignDialog(DIALOG_TYPE type)
	{
		bool ret = false;
		try
		{
			int constant_type = DataBase.ManagerBase<GameConstantDataManager,
				GameConstantData>.Get(type.GetLabel()).intValue;
			DateTime now = GameStateManager.GetCurrentTime();
			if (CampaginSchedulesDataManager.GetSchduleData(now, constant_type) != null)
			{
				ret = true;
			}
		}
		catch
		{
		}
		return ret;
	}

	/// <summary>
	/// Builds the mask for StartScene from the schedules active now. Each bit equals the
	/// DIALOG_TYPE value it stands for.
	/// </summary>
	public static int GetCampaignDialogState(){
		int ret = 0;

		try
		{
			// A nonzero friend point constant sets the bit without checking any schedule. Only
			// when the constant is 0 does an active GACHA_IMAGE schedule set it. An exception here
			// leaves the bit clear, but the later checks still run.
			int friend_id = DataBase.ManagerBase<GameConstantDataManager,
				GameConstantData>.Get(DIALOG_TYPE.FRIENDPOINT.GetLabel()).intValue;
			if (friend_id != 0)
			{
				ret |= 0x0002;
			}
			else if (IsShowCampaignDialog(DIALOG_TYPE.GACHA_IMAGE))
			{
				ret |= 0x0002;
			}
		}
		catch
		{
		}

		// Each remaining type is checked on its own, so several bits can be set together. For
		// example, active level-up and night cup schedules give 0x0021.
		if (IsShowCampaignDialog(DIALOG_TYPE.LEVELUP))
		{
			ret |= 0x0001;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.EXP_SUPPLE))
		{
			ret |= 0x0004;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.SILVER_GACHA))
		{
			ret |= 0x0008;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.CUP_STAMINA))
		{
			ret |= 0x0010;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.NIGHT_CUP))
		{
			ret |= 0x0020;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.EXP3_SUPPLE))
		{
			ret |= 0x0040;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.PREMIUM_GACHA))
		{
			ret |= 0x0080;
		}
		if (IsShowCampaignDialog(DIALOG_TYPE.TIE_UP))
		{
			ret |= 0x0100;
		}

		return ret;
	}

	/// <summary>
	/// Reads the bundle id stored under the given constant key. It reloads only when that id
	/// differs from bundle_id or no bundle is held. The loader's current bundle is unloaded before
	/// ASSETBUNDLE_FILE plus the id is loaded from local storage.
	/// </summary>
	private void LoadAssetBundle(string _constants_key)
	{
		int id = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get(_constants_key).intValue;
		if (id != this.bundle_id || (this.bundle == null))
		{
			AssetBundleLoader.UnLoadCurrentAssetBundle();
			this.bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(ASSETBUNDLE_FILE + id);
			// The id is recorded even if loading returned null. The null check above then forces
			// another load on the next call.
			this.bundle_id = id;
		}
	}
}
