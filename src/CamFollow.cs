/*
 * Keeps the camera object following the player, easing each frame with SmoothDamp and moving
 * through a CharacterController2D. Static lock calls switch between free follow, a follow shifted
 * by an offset, and a fixed position. offsetT and lockT blend toward or away from each mode at one
 * unit per second, so a change eases in over up to a second. Start also scales dust emission by
 * the level's dust value and sets the lighting camera's background alpha.
 */
using UnityEngine;
using Prime31;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class CamFollow : MonoBehaviour {
    public static CamFollow _instance;
    public static CamFollow instance {
        get {
            if (_instance == null) {
                // Found by tag on first access, then cached.
                _instance = GameObject.FindWithTag("Player Camera").GetComponent<CamFollow>();
            }
            return _instance;
        }
    }

    public Camera lightingCamera;
    public ParticleSystem dust;

    CharacterController2D controller;
    Rigidbody2D rigid;

    Vector2 position, velocity;

    [HideInInspector]
    public Vector2 playerPosition;
    
    CamLockType lockType;
    Vector2 offset;
    float offsetT;

    Vector2 lockPosition;
    float lockT;

    void Awake() {
        controller = GetComponent<CharacterController2D>();
        rigid = GetComponent<Rigidbody2D>();
    }
    void Start() {
        var emission = dust.emission;
        emission.rate = new ParticleSystem.MinMaxCurve() { constantMax = emission.rate.constantMax * LevelManager.currentLevel.dust };

        lightingCamera.backgroundColor = new Color(0, 0, 0, 1 - Level.loadedLevel.ambientLight);

        position = transform.position;
        playerPosition = position;
    }
    public static void OffsetLock(Vector2 newOffset) {
        instance.lockType = CamLockType.Offset;
        instance.offset = newOffset;
    }
    public static void PositionLock(Vector2 newLock) {
        instance.lockType = CamLockType.Lock;
        // A zero coordinate keeps the camera's current value on that axis, e.g. (0, 5) with the
        // camera at x 3 becomes (3, 5).
        if(newLock.x == 0) {
            newLock += Vector2.right * instance.transform.position.x;
        }
        if (newLock.y == 0) {
            newLock += Vector2.up * instance.transform.position.y;
        }
        instance.lockPosition = newLock;
    }
    public static void ResetLock() {
        instance.lockType = CamLockType.None;
    }
    void LateUpdate() {
        if (lockType == CamLockType.Offset) {
            offsetT = Mathf.MoveTowards(offsetT, 1, 1 * Time.deltaTime);
        } else {
            offsetT = Mathf.MoveTowards(offsetT, 0, 1 * Time.deltaTime);
        }

        if (lockType == CamLockType.Lock) {
            lockT = Mathf.MoveTowards(lockT, 1, 1 * Time.deltaTime);
        } else {
            lockT = Mathf.MoveTowards(lockT, 0, 1 * Time.deltaTime);
        }

        // Without a player, the last known position is kept as the target.
        if (Global.Player != null) {
            playerPosition = Global.Player.position;
        }
        
        Vector2 pos = playerPosition;
        Vector2 vel = Vector2.zero;
        
        if(offsetT > 0) {
            pos += offset * offsetT;
        }

        // At lockT 0.5 the target sits halfway between the follow point and lockPosition.
        pos = Vector2.Lerp(pos, lockPosition, lockT);

        // Only the velocity SmoothDamp writes is used; the move goes through the controller.
        Vector2.SmoothDamp(transform.position, pos, ref velocity, 0.2f);

        controller.move(velocity * Time.deltaTime);
    }
}
