/*
 * Regrows the tentacles over BehaviorLength seconds. It triggers RegrowAllTentacles, blends each
 * tentacle's "_Multiply" and "_Screen" colors along two gradients, and after TurnOnLegsDelay swaps
 * eight cut meshes for normal ones. On exit or completion it makes the handler's lightning
 * interactable neither attachable nor a conductor.
 */
using UnityEngine;

public class RNRTENTARegrowthBehavior : RNRActivateBehavior
{
    public RNR_BOSS_TENTA_Anim_Controller AnimController;
    public Gradient MultiplyGradient = new Gradient();
    public Gradient ScreenGradient = new Gradient();
    public Renderer[] Tentacles = new Renderer[0];
    public float TurnOnLegsDelay = 0.5f;

    public float BehaviorLength = 3.0f;

    private float _timer;
    private bool _tentaclesEnabled = false;

    protected override void Start()
    {
        base.Start();

        BehaviorStarted += BeginRegrowth;
        BehaviorExited += EndRegrowth;
        BehaviorCompleted += EndRegrowth;

        // Perform sets colors through Renderer.material, which gives each renderer its own
        // material instance. A destructor helper is attached to each tentacle up front.
        for (int i = 0; i < Tentacles.Length; i++)
        {
            RNRHelper.AddMaterialDestructor(Tentacles[i].gameObject);
        }
    }

    private void BeginRegrowth(RNRAIBehavior aBehavior)
    {
        _timer = 0;
        _tentaclesEnabled = false;
        AnimController.RegrowAllTentacles();
    }

    private void EndRegrowth(RNRAIBehavior aBehavior)
    {
        RNRLightningInteractable interactable = Handler.GetComponent<RNRLightningInteractable>();
        
        if (interactable != null)
        {
            interactable.IsAttachable = false;
            interactable.IsConductor = false;
        }
    }

    public override bool Perform()
    {
        if (_timer > BehaviorLength)
        {
            return true;
        }

        // Example: 1.5 seconds into a 3-second run evaluates both gradients at 0.5.
        float percentage = Mathf.Clamp01(_timer / BehaviorLength);
        Color multiplyCol = MultiplyGradient.Evaluate(percentage);
        Color screenCol = ScreenGradient.Evaluate(percentage);

        for (int i = 0; i < Tentacles.Length; ++i)
        {
            Renderer tentacle = Tentacles[i];
            tentacle.material.SetColor("_Multiply", multiplyCol);
            tentacle.material.SetColor("_Screen", screenCol);
        }

        if (_tentaclesEnabled == false && _timer > TurnOnLegsDelay)
        {
            // A fixed count of eight, so MeshesCut and MeshesNormal need at least eight entries.
            // The flag limits the swap to once per run.
            for (int i = 0; i < 8; ++i)
            {
                AnimController.MeshesCut[i].SetActive(false);
                AnimController.MeshesNormal[i].SetActive(true);
            }

            _tentaclesEnabled = true;
        }

        _timer += Time.deltaTime;

        return false;
    }
}
