/*
 * Runs one vehicle's gameplay. Its level sets collision power, speed and scale. Dash charge is
 * built from time since the last dash plus charge earned from bounces. Each collision with another
 * bumper either presses that bumper's rear button or knocks it back. When a bumper is killed, the
 * one that hit it last within 4 seconds is credited. Events report bounces, kills, button pushes
 * and size-ups to listeners.
 */
using System;
using ActionEngine;
using UnityEngine;

[RequireComponent(typeof(Vehicle))]
public sealed class Bumper : MonoBehaviour
{
    public int Level
    {
        get { return currentLevel; }
    }

    public string Nickname
    {
        get { return nickname; }
    }
    
    public int defaultLevel = 1;
    public float defaultSpeed = 8;
    public float dashChargeTime = 10; // 대시 충전 시간(seconds)
    public bool stopOnAwake;
    public float power = 5; // 충돌 파워
    public bool debugMode;
    public bool unlimitedDash;

    public event Action<float> OnBounce;
    public event Action<Bumper> OnKilled;
    public event Action OnPushOtherBumper;
    public event Action<int, Bumper> OnSizeUp;

    private Vehicle vehicle;

    private Truck truck;
    /// <summary>
    /// Stop and Freeze clear this and Resume sets it. While it is false, GetDashCharge returns 0
    /// and Dash does nothing.
    /// </summary>
    private bool isPlaying = true;
    private float lastDashTime;
    private float extraDashCharge;
    private int currentLevel;
    private string nickname;
    /// <summary>
    /// Written by ProcessCollision on every accepted contact. Kill reads it to credit the last
    /// hitter, and the contact throttle reads it to skip repeats.
    /// </summary>
    private Bumper lastContactBumper;
    private float lastContactTime;
    private bool killed;
    private ParticlePool particlePool;
    private DestructionEffectManager destructionEffectManager;
    private ActionInstance sizeUpActionInstance = new ActionInstance();
    private GameObject lastDashFire;

    private void Awake()
    {
        vehicle = GetComponent<Vehicle>();
        particlePool = ServiceLocator.GetService<ParticlePool>();
        destructionEffectManager = ServiceLocator.GetService<DestructionEffectManager>();
        // currentLevel starts at 0, so a nonzero defaultLevel passes ApplyLevel's equality check
        // and is applied at once without the tween.
        ApplyLevel(defaultLevel, false);

        if (stopOnAwake) {
            // Stop runs after ApplyLevel because ApplySpeed inside it sets a nonzero speed, which
            // Stop then overrides with 0.
            Stop();
        }
    }

    private void Start()
    {
        // The truck is found in Start, so SizeUp and Kill depend on Start having run before they
        // use it.
        truck = GetComponentInChildren<Truck>();
        truck.SetBodyColor(UnityEngine.Random.ColorHSV(0, 1, 1, 1, 0.5f, 1)); // 트럭 색상 정하기
    }

    public void Stop()
    {
        vehicle.speed = 0;
        isPlaying = false;
    }

    public void Resume()
    {
        // Restarting the clock means a resumed bumper begins with empty dash charge, not charge
        // built up while it was stopped.
        lastDashTime = Time.time;
        extraDashCharge = 0;
        isPlaying = true;
        // Restores the level-based speed that Stop or Freeze set to 0.
        ApplySpeed();
    }

    public void Freeze()
    {
        vehicle.speed = 0;
        isPlaying = false;
    }

    void OnDestroy()
    {
        sizeUpActionInstance.Kill();

        if (lastDashFire) {
            particlePool.Return(lastDashFire);
            lastDashFire = null;
        }
    }

    public void SetNickname(string nickname)
    {
        this.nickname = nickname;
    }

    public void SizeUp(int exp, Bumper victim)
    {
        // Adds the victim's level as experience. For example, a level 3 bumper that kills a level
        // 2 one becomes level 5.
        ApplyLevel(currentLevel + exp, true);
        truck.PlayLevelUpEffect();

        if (OnSizeUp != null) {
            OnSizeUp(exp, victim);
        }
    }

    private void ApplyLevel(int newLevel, bool tween = true)
    {
        if (currentLevel == newLevel)
            return;

        // Worked for level 5: gaps 4 gives power 5 + 1.2 = 6.2, scale 1.4, and speed defaultSpeed
        // + 3, which is 11 with the default 8. Level 1 gives power 5, scale 1 and the base speed.
        int gaps = newLevel - 1;
        power = 5 + (gaps * 0.3f);
        currentLevel = newLevel;
        SetBumperSize(gaps, tween);
        ApplySpeed();
    }

    void ApplySpeed()
    {
        vehicle.speed = defaultSpeed + ((Level - 1) * 0.75f);
    }

    private void SetBumperSize(float targetSize, bool tween = true)
    {
        var sizeVector = Vector3.one * (1 + targetSize * 0.1f);

        // Any running size tween is killed first, so a second size-up restarts from the current
        // scale instead of blending two tweens.
        sizeUpActionInstance.Kill(); // 크기 테이블이 중첩되었을 때 여러개가 섞이지 않게.
        if (tween) {
            // Overshoots to 1.1 times the target over 0.15 s, then settles elastically over 0.6 s.
            var table = AE.Sequence(
                    transform.AEScale(sizeVector * 1.1f, 0.15f),
                    transform.AEScale(sizeVector, 0.6f)
                                        .SetEasing(Easings.ElasticOut)
                );

            AE.Play(table, sizeUpActionInstance);
        } else {
            transform.localScale = sizeVector;
        }
    }

    public void Dash(bool checkCharge = true)
    {
        // Passing false or setting unlimitedDash skips the charge test, but a stopped bumper still
        // cannot dash.
        bool checkAbleDash = checkCharge && !unlimitedDash;

        if (!isPlaying || (checkAbleDash && GetDashCharge() < 1))
            return;

        // Existing forces are cleared first, so the forward impulse of 100 is not reduced by a
        // bounce already in progress.
        vehicle.ResetForce();
        vehicle.AddBounce(vehicle.Forward * 100);
        lastDashFire = particlePool.PlayAsChild("DashFire", transform, new Vector3(-1, 0, 0));

        // 시간 초기화
        lastDashTime = Time.time;
        // Together with the new timestamp, this restarts charge from zero and discards any charge
        // earned from bounces.
        extraDashCharge = 0;
    }

    // 타군를 부딪쳐서 충전할 때 쓰는 함수
    public void AddDashCharge(float charge)
    {
        // There is no cap here; GetDashCharge clamps the total to 1.
        extraDashCharge += charge;
    }

    public float GetDashCharge()
    {
        if (!isPlaying)
            return 0;

        // For example, 5 s after a dash with dashChargeTime 10 gives 0.5, and three bounces add
        // 0.3, for a total of 0.8. A dash needs 1.
        var charge = (Time.time - lastDashTime) / dashChargeTime;
        return Mathf.Clamp01(charge + extraDashCharge);
    }

    public void Bounce(Vector3 force, bool divideByPower = true)
    {
        // 밸런스를 위해 파워에 따라 충격력도 줄여준다.
        float factor = divideByPower ? Mathf.Log(power + 2, 2) : 1;
        // The divisor is log2(power + 2). At power 5 that is about 2.81, and at power 6.2 about
        // 3.04, so heavier bumpers are pushed less.
        Vector3 finalForce = force / factor;

        if (debugMode)
            DebugLog("force: " + force + " => " + finalForce);

        vehicle.AddBounce(finalForce);

        // Every bounce received adds 0.1 charge, so ten hits fill a dash without waiting.
        AddDashCharge(0.1f);

        if (OnBounce != null) {
            OnBounce(finalForce.magnitude);
        }
    }

    public void Kill()
    {
        // Destroy only takes effect at the end of the frame, so this flag blocks a second Kill in
        // the same frame from crediting or playing the effect twice.
        if (killed)
            return;

        // 나를 죽인 것처럼 조건 체크
        if (lastContactBumper != null && Time.time <= lastContactTime + 4) {
            // 마지막으로 부딪친 타었가 존재하고
            // n초 이내에 충돌했었다면, 몬스터 잡은 것과 같은 효과.
            lastContactBumper.SizeUp(currentLevel, this);
        }

        // Runs before Destroy because the effect reads the truck's transform and body colour.
        destructionEffectManager.PlayDestructionEffect(truck);

        if (OnKilled != null) {
            OnKilled.Invoke(this);
        }

        Destroy(gameObject);
        killed = true;
    }

    public void ShowWin()
    {
        var truck = GetComponentInChildren<Truck>();
        truck.ShowCrown();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Enter and Stay share the same handler. During a long contact, Stay fires every physics
        // step, and the time gates in ProcessCollision thin those calls out.
        ProcessCollision(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        ProcessCollision(collision);
    }

    void ProcessCollision(Collision collision)
    {
        var rigidBody = collision.rigidbody;

        if (rigidBody == null || rigidBody == gameObject.GetComponent<Rigidbody>()) {
            // 충돌 방어 로직 : 내가 나에게 충돌되거나, 리지드바디가 없는 오브젝트라면 무시
            return;
        }

        var otherBumper = rigidBody.GetComponent<Bumper>();
        var timeGap = Time.time - lastContactTime;

        // Any contact within 0.03 s of the previous accepted one is dropped, and a contact with
        // the same bumper within 0.1 s is dropped too.
        if (otherBumper == null || timeGap <= 0.03f || (otherBumper == lastContactBumper && timeGap <= 0.1f)) {
            // 너무 짧은 시간 간격이면 추가 컨택으로 간주하고 무시한다.
            // 너무 촘촘하게 호출된다.
            return;
        }

        // 나와 상대의 벡터 방행을 구한다. y 값은 무시한다.
        Vehicle otherVehicle = otherBumper.vehicle;
        // Moving the other bumper's reference point 1 unit back along its forward makes hits on
        // its rear test as being in front of its facing.
        var otherPos = otherVehicle.transform.position - (otherVehicle.Forward * 1); // 상대의 위치를 Forward 반대 방향으로 1만큼 보정해준다.

        // Only the first contact point is used for direction, effects and force.
        ContactPoint contact = collision.contacts[0];

        Vector3 colDir = contact.point - transform.position;
        colDir.y = 0;
        colDir = colDir.normalized;

        var toOtherDir = (otherPos - transform.position);
        toOtherDir.y = 0;
        toOtherDir = toOtherDir.normalized;

        // 내가 보는 방환과 충돌의 각도를 구하여 내 앞쪽에서 충돌이 일어나는지 판단한다.
        var colDotPosition = Vector3.Dot(colDir, vehicle.Forward);
        // 상대가 보는 방향과 원점을 향하는 벡터의 각도를 통해 상대의 앞면에 충돌이 일어났는지 판단한다
        var colDotOther = Vector3.Dot(toOtherDir, otherVehicle.Forward);
        var isAttack = colDotPosition > 0.5f;
        // A dot product of 0.5 is a 60° cone and 0.35 is about 69.5°. colDotOther is high when the
        // other bumper faces away from this one, so the button case means hitting it from behind.
        // It is checked before the knockback branch.
        bool isHitButton = colDotPosition >= 0.35f && colDotOther >= 0.5f;

        if (debugMode)
            DebugLog("buttonDot: " + colDotOther + ", collisionDot: " + colDotPosition);

        if (isHitButton) {
            // 버튼 누름 (엑션)
            var button = otherBumper.GetComponentInChildren<BumperButton>();
            button.PushButton();

            if (OnPushOtherBumper != null) {
                OnPushOtherBumper();
            }
        } else {
            var baseForce = isAttack ? 80f : 20f;
            // This is this bumper's physical speed compared with its set speed, clamped to
            // 0.9–1.125, so moving fast or slow changes the hit by at most about 12%.
            var veloPower = Mathf.Clamp(vehicle.GetPhysicsVelocity().magnitude / vehicle.speed, 0.9f, 1.125f);

            // 냅다 부수기 (공격)
            var bounceForce = -contact.normal * Mathf.Log(power + 2, 2) * baseForce * veloPower;


            if (debugMode) {
                DebugLog("isAttack: " + isAttack + ", dot: " + colDotPosition + ", veloPower: " + veloPower);
                DebugLog("force: " + bounceForce + ", normal: " + contact.normal);
            }

            // The other bumper divides by its own log factor, so equal powers cancel to 80 ×
            // veloPower on an attack. A power 6.2 bumper hitting a power 5 one gives about 3.04 /
            // 2.81 ≈ 1.08 times that.
            otherBumper.Bounce(bounceForce);
            particlePool.Play("Spark", contact.point);
        }
        // Recorded in both branches, so a button push also counts as the last contact for kill
        // credit.
        lastContactBumper = otherBumper;
        lastContactTime = Time.time;
    }

    private void DebugLog(object msg)
    {
        var finalMessage = string.Format("{0}:: {1}", name, msg.ToString());
        Debug.Log(finalMessage, this);
    }
}
