/*
 * While boss following is on, each frame this moves its own transform so the view frames both the
 * player and the boss, and sets the game camera's zoom from the gap between them. BeginFollowBoss
 * points the global camera at this transform and seeds the zoom from the camera's current
 * orthographic size, so the zoom eases in from wherever it was. EndFollowBoss and ReturnToPlayer
 * turn the mode off and restore the default zoom. Update reads the GameCamera field, so that field
 * must be assigned in the inspector.
 */
using UnityEngine;

public class RNRBossCamera : MonoBehaviour
{
    public Transform BossCenter;
    public Transform PlayerCenter;
    public RNRCameraController GameCamera;
    public float BossRadius = 4;

    public float MinZoom = 2.5f;
    public float MaxZoom = 7.2f;
    public float ZoomSpeed = 1;

    bool _isFollowBoss = false;

    Transform _transform;
    float _playerRadius;

    float _currentZoom;

    // singleton
    static RNRBossCamera _instance = null;
    public static RNRBossCamera Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        _transform = transform;
    }

    void Start()
    {
        // Read once in Start, so GlobalData.Player must exist by then.
        _playerRadius = GlobalData.Player.Radius;
    }

    void Update()
    {
        if ( _isFollowBoss == false )
        {
            return;
        }

        // Re-takes the camera each frame if something else retargeted it while following is on.
        if( GameCamera.Target != _transform )
        {
            GameCamera.SetTarget( _transform );
        }

        if( BossCenter == null || PlayerCenter == null )
        {
            return;
        }

        Vector3 direction = BossCenter.position - PlayerCenter.position;
        // Pads the centre-to-centre gap with both radii so the edges of both bodies stay in view.
        float distance = direction.magnitude + _playerRadius + BossRadius;
        // The zoom is half the padded span. For a boss 6 units away, a player radius of 0.5 and
        // BossRadius 4, the span is 10.5 and the zoom is 5.25. If the two centres coincide, the
        // normalized direction is zero, so this gives 0 and the clamp below lifts it to MinZoom.
        float newZoom = (direction.normalized * distance).magnitude / 2;
        _currentZoom = Mathf.Lerp( _currentZoom, newZoom, Time.deltaTime * ZoomSpeed );

        _currentZoom = Mathf.Clamp( _currentZoom, MinZoom, MaxZoom );

        GlobalData.GameCamera.HardSetZoom( _currentZoom );

        // Clamp returns MaxZoom exactly, so the equality holds whenever the target was capped. The
        // view then centres MaxZoom/2 from the player toward the boss, which keeps the player in
        // frame while the boss may be cut off.
        if( _currentZoom == MaxZoom )
        {
            _transform.position = PlayerCenter.position + (direction.normalized * (MaxZoom / 2));
        }
        else
        {
            _transform.position = ( PlayerCenter.position + BossCenter.position ) / 2f;
        }
    }

    [RNRMessengable]
    public void BeginFollowBoss()
    {
        _isFollowBoss = true;
        GlobalData.GameCamera.SetTarget( _transform );
        _currentZoom = GlobalData.GameCamera.Camera.orthographicSize;
    }

    [RNRMessengable]
    public void EndFollowBoss()
    {
        _isFollowBoss = false;
        GlobalData.GameCamera.SetDefaultZoom();
    }

    [RNRMessengable]
    public void ReturnToPlayer()
    {
        EndFollowBoss();
        GameCamera.FollowPlayer();
    }

    // these gizmos are for the sake of visualization by the level designer
    // you change the nubs in the inspector and they shreik and scream at you ><
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        if ( BossCenter != null )
        {
            Gizmos.DrawWireSphere( BossCenter.position, BossRadius );
        }
        if ( PlayerCenter != null )
        {
            Gizmos.DrawWireSphere( PlayerCenter.position, _playerRadius );
        }
    }
}
