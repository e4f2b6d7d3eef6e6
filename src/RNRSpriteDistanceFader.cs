/*
 * Fades in the sprite and lifts it as the player's shadow comes within FadeDistance in the XY
 * plane.
 */
using UnityEngine;

public class RNRSpriteDistanceFader : MonoBehaviour
{
    public float FadeDistance = 2.0f;

    public float MaxAlpha = 1.0f;
    public float MinAlpha = 0.0f;
    public float YOffset = 0.0f;


    private float CurrentAlpha = 0;
    private float PlayerDistance = 0;

    private Vector3 OffsetVector;
    private Vector3 BasePosition;

    private Renderer _renderer;

    // Use this for initialization
    void Start()
    {
        _renderer = renderer;
        BasePosition = transform.position;
        // Reading renderer.material gives this renderer its own material instance, which OnDestroy
        // destroys. The sprite starts at MinAlpha.
        _renderer.material.SetColor("_Multiply", new Color(1, 1, 1, MinAlpha));
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    void OnDestroy()
    {
        DestroyImmediate(renderer.material);
    }

    // Update is called once per frame
    void Update()
    {
        // The shadow's x and y are paired with this object's z, so only the distance in the XY
        // plane counts. That distance is measured from the object's current, possibly lifted,
        // position.
        PlayerDistance = Vector3.Distance(new Vector3(GlobalData.Player.HealthComponent.Shadow.transform.position.x, GlobalData.Player.HealthComponent.Shadow.transform.position.y, transform.position.z), transform.position);
        // Outside the range nothing is updated, so the sprite keeps its last alpha and lift.
        if (PlayerDistance < FadeDistance)
        {
            // Example: FadeDistance 2 and a distance of 0.5 give a ratio of 0.75. With MinAlpha 0
            // and MaxAlpha 1 the alpha is 0.75, and the sprite is lifted by 0.75 times YOffset.
            float Ratio = 1 - (PlayerDistance / FadeDistance);
            transform.position = new Vector3(BasePosition.x, BasePosition.y + (YOffset * Ratio), BasePosition.z);
            CurrentAlpha = MinAlpha + (MaxAlpha - MinAlpha) * Ratio;
            _renderer.material.SetColor("_Multiply", new Color(1, 1, 1, CurrentAlpha));
        }
    }
}
