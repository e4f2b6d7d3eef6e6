/*
 * Stores, for each of twenty camera effect states, six settings: a lighting color, a red, green
 * and blue color-correction curve, a screen particle object and its offset.
 * ApplyCameraEffectSettings finds the branch for the state it is given. That branch sets the game
 * camera's light color, assigns the three curves to the camera's ColorCorrectionCurves component
 * if it has one, and passes the particle and offset to the camera. After the branch chain the
 * component is looked up again and UpdateParameters is called on it whenever it exists. Every path
 * reads GlobalData.GameCamera, so that shared camera must be set before any call.
 */
using UnityEngine;

/// <summary>
/// As a MonoBehaviour, its public fields are serialized by Unity. The initializers below are only
/// defaults for a newly added component; values saved in a scene or prefab replace them before any
/// call to ApplyCameraEffectSettings.
/// </summary>
public class RNRCameraEffectSettings : MonoBehaviour
{
	/// <summary>
	/// The Normal group. All twenty groups follow this six-field pattern, and only the matching
	/// branch in ApplyCameraEffectSettings reads each group by name. A new state therefore needs
	/// both a new group and a new branch.
	/// </summary>
	public GameObject ScreenParticleNormal = null;
	/// <summary>
	/// With the Color.white default, SetLightColor receives white for any state whose color is
	/// never changed in the inspector.
	/// </summary>
	public Color NormalLightingColor = Color.white;
	/// <summary>
	/// Each default curve has keys at (0,0) and (1,1) with zero tangents. The ends stay fixed, but
	/// the curve eases between them instead of running straight: for example, 0.5 maps to 0.5 and
	/// 0.25 maps to about 0.156.
	/// </summary>
	public AnimationCurve ColorCorrectionRedNormal = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	/// <summary>
	/// Each initializer builds its own AnimationCurve instance, so no two fields start out sharing
	/// one curve object.
	/// </summary>
	public AnimationCurve ColorCorrectionGreenNormal = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueNormal = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	/// <summary>
	/// The offset is passed unchanged, together with the particle, to SetWorldParticle;
	/// Vector3.zero is only the default.
	/// </summary>
	public Vector3 ScreenParticleOffsetNormal = Vector3.zero;

	/// <summary>
	/// The Cave group. Particle fields default to null, and the branches pass whatever reference is
	/// stored, including null, directly to SetWorldParticle.
	/// </summary>
	public GameObject ScreenParticleCave = null;
	public Color CaveLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedCave = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenCave = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueCave = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetCave = Vector3.zero;

	/// <summary>
	/// The Forest group is read only by the Forest branch. The forest-themed states below each have
	/// their own independent groups, so tuning one leaves the others as they are.
	/// </summary>
	public GameObject ScreenParticleForest = null;
	public Color ForestLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetForest = Vector3.zero;

	/// <summary>
	/// The CorruptForest group. Its values do not fall back to the Forest group's values; each
	/// group must be filled in separately.
	/// </summary>
	public GameObject ScreenParticleCorruptForest = null;
	public Color CorruptForestLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedCorruptForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenCorruptForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueCorruptForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetCorruptForest = Vector3.zero;

	/// <summary>
	/// The TownInterior group. Like every group, its curves are handed to the camera component by
	/// reference when its state is applied.
	/// </summary>
	public GameObject ScreenParticleTownInterior = null;
	public Color TownInteriorLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedTownInterior = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenTownInterior = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueTownInterior = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetTownInterior = Vector3.zero;

	/// <summary>
	/// The Castle group is read only by the Castle branch.
	/// </summary>
	public GameObject ScreenParticleCastle = null;
	public Color CastleLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedCastle = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenCastle = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueCastle = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetCastle = Vector3.zero;

	/// <summary>
	/// The AutumnForest group. It has the same six fields and defaults as every other group.
	/// </summary>
	public GameObject ScreenParticleAutumnForest = null;
	public Color AutumnForestLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedAutumnForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenAutumnForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueAutumnForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetAutumnForest = Vector3.zero;

	/// <summary>
	/// The Ruins group. It is separate from the RuinBoss group further down, and each is read by
	/// its own branch.
	/// </summary>
	public GameObject ScreenParticleRuins = null;
	public Color RuinsLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedRuins = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenRuins = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueRuins = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetRuins = Vector3.zero;

	/// <summary>
	/// The Desert group is read only by the Desert branch.
	/// </summary>
	public GameObject ScreenParticleDesert = null;
	public Color DesertLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedDesert = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenDesert = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueDesert = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetDesert = Vector3.zero;

	/// <summary>
	/// The CorruptDesert group. It is independent of the Desert group in the same way CorruptForest
	/// is independent of Forest.
	/// </summary>
	public GameObject ScreenParticleCorruptDesert = null;
	public Color CorruptDesertLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedCorruptDesert = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenCorruptDesert = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueCorruptDesert = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetCorruptDesert = Vector3.zero;

	/// <summary>
	/// The Lightning group is applied like every other state; each call replaces whatever lighting,
	/// curves and particle the previous state set.
	/// </summary>
	public GameObject ScreenParticleLightning = null;
	public Color LightningLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedLightning = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenLightning = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueLightning = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetLightning = Vector3.zero;

	/// <summary>
	/// The CrystalForest group is read only by the CrystalForest branch.
	/// </summary>
	public GameObject ScreenParticleCrystalForest = null;
	public Color CrystalForestLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedCrystalForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenCrystalForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueCrystalForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetCrystalForest = Vector3.zero;

	/// <summary>
	/// The CrystalPrison group is read only by the CrystalPrison branch.
	/// </summary>
	public GameObject ScreenParticleCrystalPrison = null;
	public Color CrystalPrisonLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedCrystalPrison = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenCrystalPrison = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueCrystalPrison = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetCrystalPrison = Vector3.zero;

	/// <summary>
	/// The DeepForest group. DeepForestCorrupt at the end of the class is a separate group with its
	/// own branch.
	/// </summary>
	public GameObject ScreenParticleDeepForest = null;
	public Color DeepForestLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedDeepForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenDeepForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueDeepForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetDeepForest = Vector3.zero;

	/// <summary>
	/// The TempleForest group is read only by the TempleForest branch.
	/// </summary>
	public GameObject ScreenParticleTempleForest = null;
	public Color TempleForestLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedTempleForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenTempleForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueTempleForest = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetTempleForest = Vector3.zero;

	/// <summary>
	/// The DemonTower group is read only by the DemonTower branch.
	/// </summary>
	public GameObject ScreenParticleDemonTower = null;
	public Color DemonTowerLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedDemonTower = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenDemonTower = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueDemonTower = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetDemonTower = Vector3.zero;

	/// <summary>
	/// The RuinBoss group is read only by the RuinBoss branch.
	/// </summary>
	public GameObject ScreenParticleRuinBoss = null;
	public Color RuinBossLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedRuinBoss = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenRuinBoss = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueRuinBoss = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetRuinBoss = Vector3.zero;

	/// <summary>
	/// The DragonBoss group is read only by the DragonBoss branch.
	/// </summary>
	public GameObject ScreenParticleDragonBoss = null;
	public Color DragonBossLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedDragonBoss = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenDragonBoss = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueDragonBoss = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
    public Vector3 ScreenParticleOffsetDragonBoss = Vector3.zero;

	/// <summary>
	/// This particle field has no explicit initializer. As a reference field it still starts out
	/// null, just like the fields that write "= null".
	/// </summary>
	public GameObject ScreenParticleBabaYaga;
	public Color BabaYagaLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedBabaYaga = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenBabaYaga = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueBabaYaga = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public Vector3 ScreenParticleOffsetBabaYaga = Vector3.zero;

	/// <summary>
	/// The DeepForestCorrupt group is the last group. Its branch is also the last test in the
	/// chain.
	/// </summary>
	public GameObject ScreenParticleDeepForestCorrupt;
	public Color DeepForestCorruptLightingColor = Color.white;
	public AnimationCurve ColorCorrectionRedDeepForestCorrupt = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionGreenDeepForestCorrupt = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
	public AnimationCurve ColorCorrectionBlueDeepForestCorrupt = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));
    public Vector3 ScreenParticleOffsetDeepForestCorrupt = Vector3.zero;

	/// <summary>
	/// Compares aState against each state in turn, and only the first match runs. A value with no
	/// branch changes no light color, curves or particle, but still reaches the UpdateParameters
	/// block at the end.
	/// </summary>
	public void ApplyCameraEffectSettings(EventsDelegatesAndEnums.CameraEffectState aState)
	{
		if(aState == EventsDelegatesAndEnums.CameraEffectState.Normal)
		{
			// Every branch follows the same order: light color, then curves, then particle, each
			// using only its own group's fields.
			GlobalData.GameCamera.SetLightColor(NormalLightingColor);
			// The component is looked up on each call rather than cached, so a
			// ColorCorrectionCurves component added to or removed from the camera later is picked
			// up by the next call.
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			// If the component is absent, only the curve assignments are skipped. The light color
			// set above and the particle set below still take effect.
			if(tColorCorrectionCurvesScript != null)
			{
                // These assignments copy references, not curves. Afterwards the component and this
                // object hold the same AnimationCurve, so a runtime edit to the component's red
                // curve also changes ColorCorrectionRedNormal.
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedNormal;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenNormal;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueNormal;				
			}

			// Runs whether or not the component was found, and whether or not the particle field
			// is null.
			GlobalData.GameCamera.SetWorldParticle(ScreenParticleNormal, ScreenParticleOffsetNormal);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.Cave)
		{
			// The Cave branch repeats the Normal steps with the Cave group only.
			GlobalData.GameCamera.SetLightColor(CaveLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedCave;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenCave;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueCave;				
			}

			// Passes the Cave particle and offset as stored, including a null particle.
			GlobalData.GameCamera.SetWorldParticle(ScreenParticleCave, ScreenParticleOffsetCave);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.Forest)
		{
			// The Forest branch. No branch borrows another group's values, so matching two states
			// means copying the settings in the inspector.
			GlobalData.GameCamera.SetLightColor(ForestLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedForest;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenForest;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueForest;			
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleForest, ScreenParticleOffsetForest);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.CorruptForest)
		{
			GlobalData.GameCamera.SetLightColor(CorruptForestLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedCorruptForest;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenCorruptForest;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueCorruptForest;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleCorruptForest, ScreenParticleOffsetCorruptForest);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.TownInterior)
		{
			// The TownInterior branch. Curves assigned here stay shared with this object until
			// another state assigns different ones.
			GlobalData.GameCamera.SetLightColor(TownInteriorLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedTownInterior;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenTownInterior;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueTownInterior;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleTownInterior, ScreenParticleOffsetTownInterior);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.Castle)
		{
			GlobalData.GameCamera.SetLightColor(CastleLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedCastle;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenCastle;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueCastle;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleCastle, ScreenParticleOffsetCastle);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.AutumnForest)
		{
			GlobalData.GameCamera.SetLightColor(AutumnForestLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedAutumnForest;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenAutumnForest;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueAutumnForest;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleAutumnForest, ScreenParticleOffsetAutumnForest);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.Ruins)
		{
			GlobalData.GameCamera.SetLightColor(RuinsLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedRuins;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenRuins;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueRuins;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleRuins, ScreenParticleOffsetRuins);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.Desert)
		{
			// The Desert branch follows the same three steps with the Desert group.
			GlobalData.GameCamera.SetLightColor(DesertLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedDesert;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenDesert;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueDesert;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleDesert, ScreenParticleOffsetDesert);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.CorruptDesert)
		{
			GlobalData.GameCamera.SetLightColor(CorruptDesertLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedCorruptDesert;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenCorruptDesert;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueCorruptDesert;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleCorruptDesert, ScreenParticleOffsetCorruptDesert);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.Lightning)
		{
			// The Lightning branch. Applying it replaces the previous state's light color, curves
			// and particle in one call.
			GlobalData.GameCamera.SetLightColor(LightningLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedLightning;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenLightning;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueLightning;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleLightning, ScreenParticleOffsetLightning);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.CrystalForest)
		{
			GlobalData.GameCamera.SetLightColor(CrystalForestLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedCrystalForest;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenCrystalForest;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueCrystalForest;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleCrystalForest, ScreenParticleOffsetCrystalForest);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.CrystalPrison)
		{
			GlobalData.GameCamera.SetLightColor(CrystalPrisonLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedCrystalPrison;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenCrystalPrison;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueCrystalPrison;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleCrystalPrison, ScreenParticleOffsetCrystalPrison);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.DeepForest)
		{
			GlobalData.GameCamera.SetLightColor(DeepForestLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedDeepForest;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenDeepForest;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueDeepForest;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleDeepForest, ScreenParticleOffsetDeepForest);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.TempleForest)
		{
			GlobalData.GameCamera.SetLightColor(TempleForestLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedTempleForest;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenTempleForest;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueTempleForest;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleTempleForest, ScreenParticleOffsetTempleForest);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.DemonTower)
		{
			GlobalData.GameCamera.SetLightColor(DemonTowerLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedDemonTower;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenDemonTower;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueDemonTower;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleDemonTower, ScreenParticleOffsetDemonTower);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.RuinBoss)
		{
			GlobalData.GameCamera.SetLightColor(RuinBossLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedRuinBoss;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenRuinBoss;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueRuinBoss;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleRuinBoss, ScreenParticleOffsetRuinBoss);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.DragonBoss)
		{
			GlobalData.GameCamera.SetLightColor(DragonBossLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedDragonBoss;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenDragonBoss;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueDragonBoss;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleDragonBoss, ScreenParticleOffsetDragonBoss);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.BabaYaga)
		{
			GlobalData.GameCamera.SetLightColor(BabaYagaLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedBabaYaga;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenBabaYaga;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueBabaYaga;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleBabaYaga, ScreenParticleOffsetBabaYaga);
		}
		else if(aState == EventsDelegatesAndEnums.CameraEffectState.DeepForestCorrupt)
		{
			// The DeepForestCorrupt branch is the final test. A state not matched by this point
			// leaves the camera's settings untouched.
			GlobalData.GameCamera.SetLightColor(DeepForestCorruptLightingColor);
			ColorCorrectionCurves tColorCorrectionCurvesScript = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
			if(tColorCorrectionCurvesScript != null)
			{
                tColorCorrectionCurvesScript.redChannel = ColorCorrectionRedDeepForestCorrupt;
                tColorCorrectionCurvesScript.greenChannel = ColorCorrectionGreenDeepForestCorrupt;
                tColorCorrectionCurvesScript.blueChannel = ColorCorrectionBlueDeepForestCorrupt;				
			}

			GlobalData.GameCamera.SetWorldParticle(ScreenParticleDeepForestCorrupt, ScreenParticleOffsetDeepForestCorrupt);
		}

		// Runs after the chain for every aState, including ones no branch handles. The component
		// is fetched again here instead of reusing the branch's local variable, which is out of
		// scope at this point.
		ColorCorrectionCurves tCurvesToUpdate = GlobalData.GameCamera.GetComponent<ColorCorrectionCurves>();
		if(tCurvesToUpdate != null)
		{
			// Called only after all three channels have been assigned, so anything
			// UpdateParameters reads from them already belongs to the new state. When the
			// component is missing, this call is skipped.
			tCurvesToUpdate.UpdateParameters();
		}
	}
}
