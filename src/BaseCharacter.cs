#pragma warning disable SA1649 // File name should match first type name
#pragma warning disable SA1402 // File may only contain a single type
using DG.Tweening;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;
using Color = UnityEngine.Color;

/// <summary>
/// lớp cha của các fighter hiện tại trong game.
/// </summary>
public class BaseCharacter : MonoBehaviour
{
    [HideInInspector]
    public BaseCharacter _oppenent;
    public LayerMask opMask;
    [HideInInspector]
    public SpineAnimator animator;
    [HideInInspector]
    public FighterEffectSpam effectSpam;
    [HideInInspector]
    public SkeletonGhost SkeletonGhostFX;
    [HideInInspector]
    public AudioHandle audioHandle;
    [HideInInspector]
    public FighterMoveController2D moveHandler;

    /// <summary>
    /// mảng các thông tin fighter mà fighter có thể biến đổi.
    /// </summary>
    protected CharacterInfo[] PowerInfoList;

    /// <summary>
    /// level hiện tại của fighter.
    /// </summary>
    protected int PowerLevel;

    protected Transform HurtboxTransform;
    [HideInInspector]
    public Transform _trans;

    protected Transform _shadow;
    [HideInInspector]
    public bool isFacingRight;
    [HideInInspector]
    public bool canBeAtkCombo = true;
    [HideInInspector]
    public bool canBeDashAtk = false;
    [HideInInspector]
    public bool canCounterAtk = false;

    protected bool IsDying = false;
    public BasicState currentState;

    /// <summary>
    /// đang chế độ tập luyện
    /// </summary>
    protected bool TrainingMode = false;

    protected bool IsControlLocked = false;

    [HideInInspector]
    public Hub hub;

    /// <summary>
    /// total hp.
    /// </summary>
    protected int MaxHp;

    private int _currHp;

    protected float SuperKiThreshold;

    private float _currKi;

    protected int Defense;

    protected HitDataIndexName CurrentHitDataIndex;

    /// <summary>
    /// biến đếm của skill Ts3.
    /// </summary>
    public int S3UltimateHitCounter = 0;

    /// <summary>
    /// Indexes PowerInfoList by PowerLevel, so PowerLevel must stay between 0 and Length - 1 once
    /// the list is filled.
    /// </summary>
    public CharacterInfo currentPowerData
    {
        get
        {
            return PowerInfoList[PowerLevel];
        }
    }

    public virtual void PlayAnimation(AnimationIndex.eAnimationIndex animName)
    {
        this.animator.Play(animName, string.Empty);
    }

    /// <summary>
    /// Turning off the hurtbox collider keeps further hits from landing. The hub bar is forced to
    /// zero even when HP went negative.
    /// </summary>
    public virtual void OnDead()
    {
        var hurtboxCollider = HurtboxTransform.GetComponent<BoxCollider2D>();
        hurtboxCollider.enabled = false;
        IsDying = true;
        hub.SetHp(0, this.MaxHp);
    }

    /// <summary>
    /// nhan vat co dang show effect lên level.
    /// </summary>
    public bool showPowerAura
    {
        get
        {
            return PowerLevel > 0;
        }
    }

    /// <summary>
    /// hp is a fraction of MaxHp; 0.5 with MaxHp 1000 gives 500. It goes through the HP setter, so
    /// the hub update and the training refill both apply.
    /// </summary>
    public virtual void Reborn(float hp)
    {
        HP = (int)(hp * this.MaxHp);
        IsDying = false;
        // OnDead turned the hurtbox off; a revived fighter can be hit again.
        HurtboxTransform.GetComponent<BoxCollider2D>().enabled = true;
    }

    public StateID stateID
    {
        get
        {
            return currentState.ID;
        }
    }

    public bool isTraining
    {
        get
        {
            return TrainingMode;
        }
    }

    public int HP
    {
        get
        {
            return this._currHp;
        }

        set
        {
            this._currHp = value;

            // nếu chế độ tập luyện, nếu hp < 1/5 thì reset hp = totalHP
            if (GameManager.I.gameMode == GameMode.TRANING && this._currHp <= this.MaxHp / 5)
            {
                this._currHp = this.MaxHp;
            }

            // Zero or below calls OnDead instead of updating the hub, and the stored value may
            // stay negative.
            if (this._currHp <= 0)
            {
                this.OnDead();
            }
            else
            {
                hub.SetHp(this._currHp, this.MaxHp);
            }
        }
    }

    /// <summary>
    /// get power data trước đó.
    /// </summary>
    public CharacterInfo previousPowerData
    {
        // Needs PowerLevel of at least 1; at level 0 the index is -1 and throws.
        get
        {
            return PowerInfoList[PowerLevel - 1];
        }
    }

    public virtual void OnPause()
    {
    }

    /// <summary>
    /// total ki
    /// </summary>
    public float KI
    {
        get
        {
            return this._currKi;
        }

        // Every assignment refreshes the hub and sets the super effect by comparing with
        // SuperKiThreshold, even when the value is unchanged.
        set
        {
            this._currKi = value;
            hub.SetKi(this._currKi);
            effectSpam.ShowSuperFX(this._currKi >= this.SuperKiThreshold);
        }
    }

    public virtual void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
    }

    public virtual void hitOpponent(Vector3 position)
    {
    }

    public virtual void PlaySound(SoundIndex sound)
    {
        this.audioHandle.PlaySound(sound);
    }

    /// <summary>
    /// show fight.
    /// </summary>
    public virtual void StartFight()
    {
        effectSpam.ShowAura(false, false, Color.white);
    }

    public bool isMaxPowerLevel
    {
        get
        {
            return PowerLevel == PowerInfoList.Length - 1;
        }
    }

    public virtual void OnWin()
    {
    }

    /// <summary>
    /// nhan vat có chết hay không.
    /// </summary>
    public bool isDead
    {
        get
        {
            return IsDying;
        }
    }

    public virtual void OnResume()
    {
    }

    public void SetHitDataIndex(HitDataIndexName index)
    {
        this.CurrentHitDataIndex = index;
    }

    /// <summary>
    /// khởi tạo ai.
    /// </summary>
    public virtual void AlertAI(StateID stateID)
    {
    }

    public virtual void AlertUltimateMove()
    {
    }

    /// <summary>
    /// Searches the current level's hit data in order and returns the first match, or null when
    /// that level has no entry for the index.
    /// </summary>
    public HitData GetHitData(HitDataIndexName index)
    {
        int hitDataCount = currentPowerData.hitDataList.Length;
        for (int i = 0; i < hitDataCount; i++)
        {
            if (currentPowerData.hitDataList[i].index == index)
            {
                return currentPowerData.hitDataList[i];
            }
        }

        return null;
    }

    public virtual void OnGetHit(HitData hit, Vector3 position)
    {
        this.audioHandle.PlaySound(hit.hitSound);
    }
}
