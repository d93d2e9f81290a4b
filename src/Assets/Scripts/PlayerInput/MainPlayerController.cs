/*
 * Turns touch and WASD input into movement of the object it sits on, and into the CurHeroSpeed
 * stored in MainPlayerManager. For touch, Update records the offset between finger and object;
 * LateUpdate places the object at finger minus offset and clamps it to the hero borders. Keys move
 * the object directly. Releasing all input enters GameSlowDown when MainPlayerManager allows it,
 * and input returns to Gaming. The first touch or key after start is swallowed. iTween completion
 * is relayed through the MoveComplete event.
 */
using UnityEngine;
public class MainPlayerController : MonoBehaviour
{
    private Vector2 touchdeltaPos = Vector2.zero;
    public delegate void ItweenHandler();
    /// <summary>
    /// 运动完成时响应委托
    /// </summary>
    public event ItweenHandler MoveComplete;
    Vector3 deltaPosition;
    private float delta;
    private Transform m_Trans;
    private int m_Hp = 100;
    private float m_Speed = 350f;
    private Vector3 m_CurPos;
    /// <summary>
    /// Stays false until the first touch or key. That frame only sets it, and the release slow-down
    /// happens only after it.
    /// </summary>
    private bool m_IsFirstTouch;

    private void Awake()
    {
        m_Trans = transform;
    }

    /// <summary>
    /// iTween运动完成回调（由iTween组建调用）
    /// </summary>
    public void OnItweenComplete()
    {
        // The null check skips the call when no handler is subscribed.
        if (this.MoveComplete != null)
        {
            //调用响应委托
            this.MoveComplete();
        }
    }
    private void OnDestory()
    {
        //清除所有调用
        CancelInvoke();
    }

    private void MoveLeft()
    {
        // Keeps the role inside the screen. Example: a width of 640 and a role width of 100 would
        // allow x down to -270.
        if (m_Trans.position.x < -(ConstPreference.GAME_SCREEN_WIDTH - ConstPreference.ROLE_WIDTH) / 2)
        {
            return;
        }
        // Moves m_Speed units per second along the transform's local axis.
        m_Trans.Translate(Vector3.left * Time.deltaTime * m_Speed);
        ChangeSpeed(1, -m_Speed, 0);
    }

    private void MoveRight()
    {
        if (m_Trans.position.x > (ConstPreference.GAME_SCREEN_WIDTH - ConstPreference.ROLE_WIDTH) / 2)
        {
            return;
        }
        m_Trans.Translate(Vector3.right * Time.deltaTime * m_Speed);
        ChangeSpeed(1, m_Speed, 0);
    }

    private void MoveDown()
    {
        if (m_Trans.position.y < -(ConstPreference.GAME_SCREEN_HEIGHT - ConstPreference.ROLE_HEIGHT) / 2)
        {
            return;
        }
        m_Trans.Translate(Vector3.down * Time.deltaTime * m_Speed);
        ChangeSpeed(1, 0, -m_Speed);
    }

    private void MoveUp()
    {
        if (m_Trans.position.y > (ConstPreference.GAME_SCREEN_HEIGHT - ConstPreference.ROLE_HEIGHT) / 2)
        {
            return;
        }
        m_Trans.Translate(Vector3.up * Time.deltaTime * m_Speed);
        ChangeSpeed(1,0, m_Speed);
    }

    /// <summary>
    /// Type 0 eases to zero, 1 toward the given velocity, -1 zeroes only x and -2 zeroes only y.
    /// Example: with delta 0.016, speed 0 and target 350, the result is 5.6.
    /// </summary>
    private void ChangeSpeed(int type = 0, float speedX = 0, float speedY = 0)
    {
        Vector2 curSpeed = Global.MainPlayerMgr.CurHeroSpeed;
        if (type == 0)
        {
            Global.MainPlayerMgr.CurHeroSpeed = Vector2.Lerp(curSpeed, Vector2.zero, delta);
        }
        else if (type == 1)
        {
            Global.MainPlayerMgr.CurHeroSpeed = Vector2.Lerp(curSpeed, new Vector2(speedX, speedY), delta);
        }
        else if (type == -1)
        {
            Global.MainPlayerMgr.CurHeroSpeed = Vector2.Lerp(curSpeed, new Vector2(0, curSpeed.y), delta);
        }
        else if (type == -2)
        {
            Global.MainPlayerMgr.CurHeroSpeed = Vector2.Lerp(curSpeed, new Vector2(curSpeed.x, 0), delta);
        }

    }
    /// <summary>
    /// 触摸与按键的移动处理
    /// </summary>
    private void Update()
    {
        // Uses unscaled frame time when IgnoreTimeScale is set.
        delta = Global.IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Global.MainPlayerMgr.CurHero.updateSkillState();
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // The object's own z is passed as the depth for the screen-to-world conversion.
            m_CurPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, m_Trans.position.z));
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // The offset is taken only on Began and Stationary, so a drag keeps its grab
                    // point and a pause re-grabs from where the finger is.
                    deltaPosition = m_CurPos - m_Trans.position;
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    break;
                case TouchPhase.Moved:
                    break;
                case TouchPhase.Stationary:
                    deltaPosition = m_CurPos - m_Trans.position;
                    break;
                default:
                    break;
            }
            if (Global.CurState == GameState.GamePause || Global.CharacterMgr.IsPlotLock || !Global.MainPlayerMgr.CurHero.Movable)
            {
                return;
            }
            if (!m_IsFirstTouch)
            {
                m_IsFirstTouch = true;
                return;
            }
            touchdeltaPos = touch.deltaPosition;
            // X and y are set in turn; the y step reads the x value the first step just wrote.
            if (touchdeltaPos.x > 0f)
            {
                ChangeSpeed(1, m_Speed, Global.MainPlayerMgr.CurHeroSpeed.y);
            }
            else if (touchdeltaPos.x < 0f)
            {
                ChangeSpeed(1, -m_Speed, Global.MainPlayerMgr.CurHeroSpeed.y);
            }
            else
            {
                ChangeSpeed(-1);
            }
            if (touchdeltaPos.y > 0f)
            {
                ChangeSpeed(1, Global.MainPlayerMgr.CurHeroSpeed.x, m_Speed);
            }
            else if (touchdeltaPos.y < 0f)
            {
                ChangeSpeed(1, Global.MainPlayerMgr.CurHeroSpeed.x, -m_Speed);
            }
            else
            {
                ChangeSpeed(-2);
            }
        }
        else
        {
            if (Global.CurState == GameState.GamePause || Global.CharacterMgr.IsPlotLock || !Global.MainPlayerMgr.CurHero.Movable)
            {
                return;
            }
            // Touch released: slow-down or a return to normal, and the speed eases toward zero.
            if (m_IsFirstTouch)
            {
                SlowDown();
                ChangeSpeed();
            }
        }

        if (Input.anyKey)
        {
            if (!m_IsFirstTouch)
            {
                m_IsFirstTouch = true;
                return;
            }
            // Any key held leaves slow-down; keys add up, so a and w together move diagonally.
            BackNormal();
            if (Input.GetKey("a"))
            {
                MoveLeft();
            }
            if (Input.GetKey("d"))
            {
                MoveRight();
            }
            if (Input.GetKey("w"))
            {
                MoveUp();
            }
            if (Input.GetKey("s"))
            {
                MoveDown();
            }
        }
        else if (m_IsFirstTouch)
        {
            SlowDown();
            ChangeSpeed();
        }
    }
    /// <summary>
    /// Runs after all Update work, so the position uses the finger point and offset computed this
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (Global.CurState == GameState.GamePause || Global.CharacterMgr.IsPlotLock || !Global.MainPlayerMgr.CurHero.Movable)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            // Placement and clamping apply only while a finger is down; key movement is not
            // clamped here.
            m_Trans.position = m_CurPos - deltaPosition;
            CheckBorder();
            BackNormal();
        }


    }
    private void SlowDown()
    {
        // With slow-down disabled, releasing input only returns to Gaming.
        if (Global.MainPlayerMgr.IsSlowDownEnable)
        {
            Global.CurState = GameState.GameSlowDown;
            Global.GUIMgr.UpdateFightFormSkillShow(true,m_Trans.position);
        }
        else
        {
            BackNormal();
        }
    }

    private void BackNormal()
    {
        if (Global.CurState == GameState.GameSlowDown)
        {
            Global.CurState = GameState.Gaming;
            Global.GUIMgr.UpdateFightFormSkillShow(false, m_Trans.position);
        }
    }

    /// <summary>
    /// Hard clamp to the hero border constants, applied after each touch placement.
    /// </summary>
    private void CheckBorder()
    {
        // x
        if (m_Trans.position.x < ConstPreference.HERO_LEFT_BORDER)
        {
            m_Trans.position = new Vector3(ConstPreference.HERO_LEFT_BORDER, m_Trans.position.y, m_Trans.position.z);
        }
        if (m_Trans.position.x > ConstPreference.HERO_RIGHT_BORDER)
        {
            m_Trans.position = new Vector3(ConstPreference.HERO_RIGHT_BORDER, m_Trans.position.y, m_Trans.position.z);
        }
        // y
        if (m_Trans.position.y >= ConstPreference.HERO_TOP_BORDER)
        {
            m_Trans.position = new Vector3(m_Trans.position.x, ConstPreference.HERO_TOP_BORDER, m_Trans.position.z);
        }
        if (m_Trans.position.y <= ConstPreference.HERO_DOWN_BORDER)
        {
            m_Trans.position = new Vector3(m_Trans.position.x, ConstPreference.HERO_DOWN_BORDER, m_Trans.position.z);
        }
    }
}
