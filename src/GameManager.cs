/*
 * Runs the board of a tap-to-clear color puzzle on a 10 by 10 grid. It fills starsMatrix from
 * StarsPool and turns taps from InputManager.OnClickEvent into a group of connected same-colored
 * stars. That group is then popped with score, particles and sound, after which stars fall and
 * empty columns close up leftward. The selection lives in selectedList and in each Star's selected
 * flag, and the two must stay in step, so selection paths first call UnlightSelectStarsAndClear.
 * After a pop, CheckPass marks the level won, and GameEnd uses IsEnded to find when no move
 * remains, leading to the leftover reward and then NextLevel or GameOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    //细分游戏功能，1 监听鼠标触碰  2 触碰检测方法可交换 
    public GameObject starEffectPrefab;

    /// <summary>
    /// Setting the score also raises the stored best score in the data manager whenever the new
    /// value exceeds it, so every score change goes through this check.
    /// </summary>
    public int CurrentScore
    {
        get
        {
            return _currentScore;
        }
        set
        {
            _currentScore = value;
            if (_currentScore > Managers.mDataManager.historyHighestScore)
            {
                Managers.mDataManager.historyHighestScore = _currentScore;
            }
        }
    }

    public int CurrentLevel
    {
        get
        {
            return _currentLevel;
        }
        set { _currentLevel = value; }
    }

    /// <summary>
    /// The getter ignores the stored field and always looks the target up by the current level, so
    /// it follows CurrentLevel without being reassigned.
    /// </summary>
    public int TargetScore
    {
        get
        {
            return Managers.mDataManager.GetTargetScore(_currentLevel);
        }
        set { _targetScore = value; }
    }

    public int LeaveStarCount
    {
        get { return _leaveStarCount; }
        set { _leaveStarCount = value; }
    }

    public int RewardScore
    {
        get { return _rewardScore; }
        set { _rewardScore = value; }
    }

    public bool IsContinue
    {
        get { return _isContinue; }
        set { _isContinue = value; }
    }

    public bool IsUseHammer
    {
        get { return _isUseHammer; }
        set { _isUseHammer = value; }

    }

    public bool IsUseBrush
    {
        get { return _isUseBrush; }
        set { _isUseBrush = value; }
    }
    /// <summary>
    /// Grid size; starsMatrix is indexed [row, column], and GetAroundStars hard-codes 9 as the last
    /// row and column index, so these counts are tied to that method.
    /// </summary>
    public const int rowNum = 10;
    public const int colNum = 10;

    /// <summary>
    /// Cell size in design pixels at the 480 by 800 design resolution; getPositionByIndex scales it
    /// by scaleW and scaleH to the real screen.
    /// </summary>
    public const int STAR_WIDTH = 48;
    public const int STAR_HEIGHT = 48;

    public const float designScreenW = 480;
    public const float designScreenH = 800;

    /// <summary>
    /// Ratios of the real screen to the design size, set once in Start; a 1080 by 1920 screen gives
    /// 2.25 and 2.4.
    /// </summary>
    private float scaleW;
    private float scaleH;
    /// <summary>
    /// A null cell is empty. Row 0 is the bottom row, because getPositionByIndex gives a larger
    /// screen y to a larger row index.
    /// </summary>
    private GameObject[,] starsMatrix;
    /// <summary>
    /// Filled by IsEnded with the stars left when no move remains; RewardShow and DeleteLeaveStar
    /// read it.
    /// </summary>
    private ArrayList leaveStarList;
    /// <summary>
    /// Current selection; each star in it should also have Star.selected set, because
    /// GetSelectedList uses that flag as its visited mark.
    /// </summary>
    private Queue<GameObject> selectedList;
    /// <summary>
    /// Set once the target is reached, so the completion tip shows once per level and
    /// DeleteLeaveStar knows whether to go to the next level or end the game.
    /// </summary>
    private bool bIsPass = false;
    private bool playMusic = true;
    private emClickMode clickMode = emClickMode.twoClick;

    private int _currentScore;
    private int _currentLevel;
    private int _targetScore;
    private int _leaveStarCount;
    private int _rewardScore;
    private bool _isContinue;
    private bool _isUseHammer;
    private bool _isUseBrush;

    private static Action sj;
    private static Action sk;


    // Use this for initialization
    void Start()
    {
        scaleW = Screen.width / designScreenW;
        scaleH = Screen.height / designScreenH;

        selectedList = new Queue<GameObject>();
        starsMatrix = new GameObject[rowNum, colNum];
        leaveStarList = new ArrayList();
    }

    /// <summary>
    /// Subscribing here and removing in OnDisable keeps the static event from calling a disabled
    /// manager.
    /// </summary>
    void OnEnable()
    {
        InputManager.OnClickEvent += OnClickEventHandler;
    }

    void OnDisable()
    {
        InputManager.OnClickEvent -= OnClickEventHandler;
    }

    /// <summary>
    /// When IsContinue is set, score and level carry over; the flag is then cleared so the
    /// following reset starts from level 1 and score 0 unless it is set again.
    /// </summary>
    public void ResetGame()
    {
        if (!IsContinue)
        {
            CurrentScore = 0;
            CurrentLevel = 1;
        }
        bIsPass = false;
        TargetScore = Managers.mDataManager.GetTargetScore(CurrentLevel);
        LeaveStarCount = 0;
        RewardScore = 0;
        IsUseBrush = false;
        IsUseHammer = false;
        IsContinue = false;
       
    }

    /// <summary>
    /// In one-click mode a tap selects and pops the group at once; in two-click mode the first tap
    /// lights the group and a second tap inside it pops it.
    /// </summary>
    private void OnClickEventHandler(Vector2 mousePos)
    {
        //GetStarByTouch返回一个点击点的物体
        GameObject star = GetStarByTouch(mousePos);

        if (clickMode == emClickMode.oneClick)
        {

            // A single star also reaches DeleteSelectedList; DeleteDelay then only clears its
            // selected flag and removes nothing.
            if (star)
            {
                GetSelectedList(star);
                DeleteSelectedList();
            }
        }
        else if (clickMode == emClickMode.twoClick)
        {
            if (!star)
            {
                return;
            }

            // Hammer: tapping the star the skill is aimed at releases it, tapping another star
            // re-aims the 3 by 3 block. Brush: tapping a different star makes it the only target,
            // while tapping the same star does nothing here.
            if (Managers.mSkillManager.isSkillActivate)
            {
                if (Managers.mSkillManager.activateSkill == emSkillType.hammerSkill)
                {
                    if (Managers.mSkillManager.activateStar == star)
                    {
                        Managers.mSkillManager.ReleaseSkill(emSkillType.hammerSkill);
                    }
                    else
                    {
                        Managers.mSkillManager.DeactivateSkill(emSkillType.hammerSkill);
                        GetAroundStars(star);
                        Managers.mSkillManager.ActivateSkill(emSkillType.hammerSkill, star);
                    }
                }
                else
                {
                    if (Managers.mSkillManager.activateStar != star)
                    {
                        Managers.mSkillManager.DeactivateSkill(emSkillType.brushSkill);
                        AddOneStarToSelectList(star);
                        Managers.mSkillManager.ActivateSkill(emSkillType.brushSkill, star);
                    }
                }
            }
            else
            {
                if (selectedList.Count == 0)
                {
                    GetSelectedList(star);
                    // A lone star cannot be popped, so its flag is cleared and nothing is lit,
                    // leaving the next tap to start a fresh selection.
                    if (selectedList.Count == 1)
                    {
                        GameObject gb = selectedList.Dequeue();
                        Star objectStar = gb.GetComponent<Star>();
                        objectStar.selected = false;
                        selectedList.Clear();
                        return;
                    }

                    LightSelectStars();
                }
                else
                {
                    // A second tap inside the lit group pops it.
                    if (selectedList.Contains(star))
                    {
                        DeleteSelectedList();
                    }
                    else
                    {
                        if (selectedList.Count != 0 && !selectedList.Contains(star))
                        {
                            // A tap outside the lit group unlights the old group and starts over
                            // from the tapped star, lighting the new group only if it has at least
                            // two stars.
                            foreach (GameObject s in selectedList)
                            {
                                Star objectStar = s.GetComponent<Star>();
                                objectStar.SetSortingOrder(0);
                                objectStar.selected = false;
                                objectStar.ShowSelectedTag(false);
                            }

                            selectedList.Clear();
                            GetSelectedList(star);

                            if (selectedList.Count > 1)
                            {
                                LightSelectStars();
                            }
                            else
                            {
                                GameObject gb = selectedList.Dequeue();
                                Star objectStar = gb.GetComponent<Star>();
                                objectStar.selected = false;
                                selectedList.Clear();
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that fills each cell in row-major order from the bottom row, waiting delaySeconds
    /// between stars, so the fill takes 100 times delaySeconds. Input is held off for a fixed 2
    /// seconds regardless of that delay, and CheckPass runs at the end.
    /// </summary>
    public IEnumerator InitStarsMatrix(float delaySeconds)
    {
        Managers.mInputManager.DisableInputForDelay(2f);
        for (int i = 0; i < rowNum; ++i)
        {
            for (int j = 0; j < colNum; j++)
            {
                // Random.Range with ints excludes the upper bound, so the color runs from 0 to the
                // enum count minus one.
                int color = UnityEngine.Random.Range(0, Enum.GetValues(typeof(emStarColor)).Length);
                GameObject star = StarsPool.Instance.GetNewStar(color);
                // Each star starts 5 world units above its slot; desPosition and updatePosition
                // hand it the slot it should settle into.
                star.transform.position = getPositionByIndex(i,j) + new Vector2(0, 5);
                star.SetActive(true);
                star.GetComponent<Star>().color = color;
                starsMatrix[i, j] = star;
               
                star.GetComponent<Star>().desPosition = getPositionByIndex(i,j);
                star.GetComponent<Star>().setIndex_ij(i, j);
                star.GetComponent<Star>().updatePosition();

                //动画
                yield return new WaitForSeconds(delaySeconds);
            }
        }

        //检测是否达到目标分
        CheckPass();
    }

    /// <summary>
    /// Maps a cell to world space through the screen: x is the column's center and y the row's
    /// center in design pixels, scaled to the screen. Example: cell (0, 0) is design point (24,
    /// 24), which on a 960 by 1600 screen is screen point (48, 48) before conversion. The Vector2
    /// reaches ScreenToWorldPoint with z 0, and the z of the result is dropped.
    /// </summary>
    public Vector2 getPositionByIndex(int i, int j)
    {
        float x = (j * STAR_WIDTH + STAR_WIDTH/2) * scaleW;
        float y = ((i + 1) * STAR_HEIGHT - STAR_HEIGHT / 2) * scaleH;
        return Camera.main.ScreenToWorldPoint(new Vector2(x, y));
    }

    /// <summary>
    /// Only blocks input and refreshes the level UI; the board itself is not filled here.
    /// </summary>
    public void GameStart()
    {
        //禁止输入
        Managers.mInputManager.canInput = false;
        //UI界面
        Managers.mUIManager.inGameUI.SetCompleteVisible(false);
        Managers.mUIManager.inGameUI.UpdateText();
        Managers.mUIManager.inGameUI.ShowLevelMessage();
    }

    /// <summary>
    /// Converts the screen point to world space and returns the object of a 2D collider under it,
    /// or null if there is none.
    /// </summary>
    public GameObject GetStarByTouch(Vector2 p)
    {
        //判断触摸点是哪个物体
        Collider2D collider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(p));
        if (collider != null)
        {
            return collider.transform.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Breadth-first flood fill from the tapped star over up, down, left and right neighbors of the
    /// same color. Star.selected is the visited mark: a star can be queued more than once before it
    /// is dequeued, but only its first dequeue adds it to selectedList. Example: tapping one of
    /// three same-colored stars in an L shape yields a selection of 3, with the tapped star first.
    /// </summary>
    private void GetSelectedList(GameObject s)//传入点击的球
    {
        // Stale flags are cleared first, because a star still marked selected would be skipped as
        // a neighbor.
        UnlightSelectStarsAndClear();

        Queue<GameObject> detectList = new Queue<GameObject>();
        detectList.Enqueue(s);//把第一个点击的球放入检测队列里面
        GameObject beside = null;
        while (detectList.Count > 0)
        {
            GameObject star = detectList.Dequeue();

            int i = star.GetComponent<Star>().GetIndexI();
            int j = star.GetComponent<Star>().GetIndexJ();

            if (i + 1 < rowNum)
            {
                beside = starsMatrix[i + 1, j];
                if (beside && !beside.GetComponent<Star>().selected && beside.GetComponent<Star>().color == star.GetComponent<Star>().color)
                {
                    detectList.Enqueue(starsMatrix[i + 1, j]);
                }
            }

            if (((i - 1) >= 0))
            {
                beside = starsMatrix[i - 1, j];
                if (beside && !beside.GetComponent<Star>().selected && beside.GetComponent<Star>().color == star.GetComponent<Star>().color)
                {
                    detectList.Enqueue(starsMatrix[i - 1, j]);
                }
            }

            if ((j - 1) >= 0)
            {
                beside = starsMatrix[i, j - 1];
                if (beside && !beside.GetComponent<Star>().selected && beside.GetComponent<Star>().color == star.GetComponent<Star>().color)
                {
                    detectList.Enqueue(starsMatrix[i, j - 1]);
                }
            }

            if ((j + 1) < colNum)
            {
                beside = starsMatrix[i, j + 1];
                if (beside && !beside.GetComponent<Star>().selected && beside.GetComponent<Star>().color == star.GetComponent<Star>().color)
                {
                    detectList.Enqueue(starsMatrix[i, j + 1]);
                }
            }

                
            if (!star.GetComponent<Star>().selected)
            {
                star.GetComponent<Star>().selected = true;
                selectedList.Enqueue(star);
            }

        }
    }

    void DeleteSelectedList()
    {
        // 方便弹出反馈信息
        StartCoroutine(DeleteDelay());
    }

    /// <summary>
    /// Runs as a coroutine so that each piece pops 0.08 seconds after the one before it; input is
    /// held off until the last piece has popped.
    /// </summary>
    IEnumerator DeleteDelay()
    {
        // Groups of two or more score (10 + (count - 2) * 5) * count, so 2 stars give 20 and 5
        // stars give (10 + 15) * 5 = 125, or 25 each.
        int count = selectedList.Count;
        if (count > 1)
        {
            //禁止输入
            Managers.mInputManager.DisableInputForDelay(0.3f + (count - 2) * 0.08f);
            // Input stays off for 0.3 + (count - 2) * 0.08 seconds, 0.54 seconds for 5 stars.
            // perScore is an exact even share, so the per-star labels add up to the total.
            int getScore = (10 + (count - 2) * 5) * count;
            int perScore = getScore / count;

            for (int i = 0; i < count; i++)
            {
                // Each popped star's color is read for the particle before the star goes back to
                // the pool.
                GameObject s = selectedList.Dequeue();
                //消除球并获取分数的一个方法
                Managers.mUIManager.inGameUI.ShowGetScore(perScore, s.transform.position);
                // Only the floating score label here; ShowGetScoreTotal below adds the total to CurrentScore.
                GameObject starParticle = Instantiate(starEffectPrefab, new Vector3(s.transform.position.x, s.transform.position.y, 0), Quaternion.identity);
                //让粒子效果移动到当前场景下的特效层
                starParticle.transform.parent = GameObject.Find("EffectLayer").transform;
                //让特效的z坐标归零
                starParticle.transform.localPosition = new Vector3(starParticle.transform.localPosition.x, starParticle.transform.localPosition.y, 0);
                
                // The particle is stopped while its start color is set from the star, then played
                // once the star is pooled.
                ParticleSystem particleSystem = starParticle.GetComponent<ParticleSystem>();
                particleSystem.Stop();
                ParticleSystem.MainModule mainModule = particleSystem.main;
                
                mainModule.startColor = GetColor(s);
               
                Star star = s.GetComponent<Star>();
                // Clearing the cell before pooling leaves the gap that adjustMatrix fills and that
                // IsEnded skips.
                starsMatrix[star.index_i, star.index_j] = null;
                StarsPool.Instance.CoolStar(s);
                particleSystem.Play();
                Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emPopStar);
                yield return new WaitForSeconds(0.08f);
            }
            // The total is added after all pops; CheckPass below reads the updated score.
            Managers.mUIManager.inGameUI.ShowGetScoreTotal(getScore);
        }
        else
        {
            // Zero or one star: nothing is removed, the flag is just cleared.
            for (int i = 0; i < count; ++i)
            {
                GameObject s = selectedList.Dequeue();
                Star star = s.GetComponent<Star>();
                star.selected = false;
            }
            selectedList.Clear();
        }

        // 检测是否通关
        CheckPass();
        // 消除后矩阵调整
        adjustMatrix();
        // GameEnd runs 0.2 seconds later, after the matrix has been compacted, to test whether any
        // move remains.
        LeanTween.delayedCall(0.2f, GameEnd);
    }

    //检测是否过关
    void CheckPass()
    {
        // bIsPass stops a second completion tip in the same level.
        if (CurrentScore >= TargetScore && !bIsPass)
        {
            bIsPass = true;
            Managers.mUIManager.inGameUI.ShowLevelCompleteTips();

        }
    }

    /// <summary>
    /// Compacts the board in two passes. First, stars fall into gaps within each column; then empty
    /// columns are closed by sliding every column to their right leftward. Each moved star gets its
    /// new index and target position.
    /// </summary>
    void adjustMatrix()//调整碰撞器的矩阵
    {
        //延迟调用的方法playSound
        LeanTween.delayedCall(0.1f, () => {
            Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emBlockLanding);
            return;
        });

        // Here j walks the first matrix index, the row from the bottom, and i the second index,
        // the column.
        for (int j = 0; j <= colNum - 1; j++)
        {
            for (int i = rowNum - 1; i >= 0; i--)
            {
                //（个性化）消除的时候，计算由上->下
                if (starsMatrix[j, i] == null)
                {
                    // i是列，找到空位的高度以及上方可以下落的数
                    int k = j;
                    // heigh counts consecutive empty cells going up from row j. Example: rows 2
                    // and 3 empty give heigh 2, so the star at row 4 moves to row 2 and the one at
                    // row 5 to row 3.
                    int heigh = 0;
                    while (starsMatrix[k, i] == null)
                    {
                        heigh++;
                        k++;
                        if (k > rowNum - 1)
                        {
                            break;
                        }
                    }

                    // 从空位开始向上把数字赋值给下面
                    for (int m = j + heigh; m < rowNum; m++)
                    {
                        if (starsMatrix[m, i] != null)
                        {
                            starsMatrix[m - heigh, i] = starsMatrix[m, i];
                            GameObject star = starsMatrix[m - heigh, i];
                            star.GetComponent<Star>().setIndex_ij(m - heigh, i);
                            star.GetComponent<Star>().desPosition = getPositionByIndex(m - heigh, i);
                            star.GetComponent<Star>().updatePosition();//更新位置 
                            starsMatrix[m, i] = null;
                        }
                    }
                }
            }
        }


        // 矩阵数组左移
        for (int i = 0; i < colNum; i++)
        {
            // After the fall pass a column is empty when its bottom cell is null. width counts
            // consecutive empty columns; columns 3 and 4 empty give width 2, and column 5 slides
            // to column 3.
            if (starsMatrix[0, i] == null)
            {
                int width = 0;
                int k = i;
                while (starsMatrix[0, k] == null)
                {
                    width++;
                    k++;
                    if (k > colNum - 1)
                    {
                        break;
                    }
                }

                for (int m = 0; m < rowNum; m++)
                {
                    for (int c = i + width; c < colNum; c++)
                    {
                        if (starsMatrix[m, c] != null)
                        {
                            starsMatrix[m, c - width] = starsMatrix[m, c];
                            GameObject star = starsMatrix[m, c - width];
                            star.GetComponent<Star>().setIndex_ij(m, c - width);
                            star.GetComponent<Star>().desPosition = getPositionByIndex(m, c - width);
                            star.GetComponent<Star>().updatePosition();//更新位置 
                            starsMatrix[m, c] = null;
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// Returns false at the first star with an orthogonal neighbor of the same color. Only a true
    /// result means every remaining star was added to leaveStarList; an empty board returns true
    /// with an empty list.
    /// </summary>
    private bool IsEnded()
    {
        leaveStarList.Clear();
        bool result = true; //表示无法再消球

        for (int i = 0; i < rowNum; ++i)
        {
            for (int j = 0; j < colNum; ++j)
            {
                if (starsMatrix[i, j] == null)
                    continue;
                int c = starsMatrix[i, j].GetComponent<Star>().color;

                if ((i - 1 >= 0) && starsMatrix[i - 1, j] != null)
                {
                    if (starsMatrix[i - 1, j].GetComponent<Star>().color == c)
                    {
                        result = false;
                        return result;
                    }
                }

                if ((i + 1 < rowNum) && starsMatrix[i + 1, j] != null)
                {
                    if (starsMatrix[i + 1, j].GetComponent<Star>().color == c)
                    {
                        result = false;
                        return result;
                    }
                }

                if (j - 1 >= 0 && starsMatrix[i, j - 1] != null)
                {
                    if (starsMatrix[i, j - 1].GetComponent<Star>().color == c)
                    {
                        result = false;
                        return result;
                    }

                }

                if ((j + 1 < colNum) && starsMatrix[i, j + 1] != null)
                {
                    if (starsMatrix[i, j + 1].GetComponent<Star>().color == c)
                    {
                        result = false;
                        return result;
                    }
                }

                leaveStarList.Add(starsMatrix[i, j]);
            }
        }

        return result;
    }

    /// <summary>
    /// Maps a star's color id to a particle color at 0.7 alpha; ids not listed get white.
    /// </summary>
    private Color GetColor(GameObject s)
    {
        int color = s.GetComponent<Star>().color;

        Color starColor = new Color();
        switch (color)
        {
            case (int)emStarColor.blue:
                starColor = new Color32(184, 255, 255, 255);
                break;
            case (int)emStarColor.green:
                starColor = Color.green;
                break;
            case (int)emStarColor.orange:
                starColor = Color.yellow;
                break;
            case (int)emStarColor.purple:
                starColor = new Color32(138, 43, 226, 255);
                break;
            case (int)emStarColor.red:
                starColor = Color.red;
                break;
            default:
                starColor = Color.white;
                break;
        }

        starColor.a = 0.7f;
        return starColor;
    }

    /// <summary>
    /// Toggle on selects one-click mode, off selects two-click mode.
    /// </summary>
    public void ClickModeClicked(GameObject gb)
    {
        Toggle toggle = gb.GetComponent<Toggle>();
        if (toggle.isOn)
        {
            clickMode = emClickMode.oneClick;
        }
        else
        {
            clickMode = emClickMode.twoClick;
        }
    }

    /// <summary>
    /// Blocks input and computes the reward from the stars IsEnded left in leaveStarList; it must
    /// follow a true IsEnded so that list is complete.
    /// </summary>
    void RewardShow()
    {
        Managers.mInputManager.canInput = false;

        LeaveStarCount = leaveStarList.Count;
        RewardScore = Managers.mDataManager.GetReward(LeaveStarCount);

        Managers.mUIManager.inGameUI.ShowRewardLabel(LeaveStarCount, RewardScore);

    }

    //消除残留的星星
    public IEnumerator DeleteLeaveStar()
    {
        // Coroutine that pops each leftover star 0.05 seconds apart, using LeaveStarCount and
        // RewardScore from RewardShow. Labels use integer division: a reward of 100 over 3 stars
        // shows 33 each, while the full 100 is added at the end. With no leftover stars, perScore
        // stays 0 and no labels appear.
        int perScore = 0;
        if (LeaveStarCount != 0)
        {
            perScore = RewardScore / LeaveStarCount;
        }

        for (int i = LeaveStarCount - 1; i >= 0; i--)
        {
            GameObject s = leaveStarList[i] as GameObject;
            if (perScore != 0)
            {
                Managers.mUIManager.inGameUI.ShowGetScore(perScore, s.transform.position);
            }
            GameObject starParticle = Instantiate(starEffectPrefab, new Vector3(s.transform.position.x, s.transform.position.y, 0), Quaternion.identity);
            ParticleSystem particleSystem = starParticle.GetComponent<ParticleSystem>();
            particleSystem.Stop();
            ParticleSystem.MainModule mainModule = particleSystem.main;
            mainModule.startColor = GetColor(s);
            Star star = s.GetComponent<Star>();
            starsMatrix[star.index_i, star.index_j] = null;
            StarsPool.Instance.CoolStar(s);
            particleSystem.Play();
            Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emPopStar);
            yield return new WaitForSeconds(0.05f);
        }

        // ShowGetScoreTotal shows the reward and adds it to CurrentScore.
        if (RewardScore != 0)
        {
            Managers.mUIManager.inGameUI.ShowGetScoreTotal(RewardScore);
        }

        if (bIsPass)
        {
            NextLevel();
        }
        else
        {
            GameOver();
        }
    }

    /// <summary>
    /// Called by LeanTween after each pop; does nothing while moves remain.
    /// </summary>
    void GameEnd()
    {
        if (IsEnded())
        {
            RewardShow();
        }
    }

    /// <summary>
    /// bIsPass is reset so the new level can show its completion tip.
    /// </summary>
    void NextLevel()
    {
        CurrentLevel++;
        TargetScore = Managers.mDataManager.GetTargetScore(CurrentLevel);
        bIsPass = false;
        GameStart();
    }

    /// <summary>
    /// Input is turned back on before the state change, since RewardShow left it off.
    /// </summary>
    void GameOver()
    {
        Managers.mInputManager.canInput = true;
        Managers.mStateManager.SetState(typeof(OverState));
    }

    /// <summary>
    /// Returns every star still in the matrix to the pool.
    /// </summary>
    public void ClearStarMatrix()
    {
        //用 CoolStar 方法代替 Destroy 为StarPool复用铺垫
        for (int i = 0; i < rowNum; ++i)
        {
            for (int j = 0; j < colNum; j++)
            {
                if (starsMatrix[i, j] != null)
                {
                    StarsPool.Instance.CoolStar(starsMatrix[i, j]);
                }

            }
        }
    }

    /// <summary>
    /// Picks one star at random from all stars in the matrix; Random.Range with ints excludes
    /// list.Count, so the index falls inside a non-empty list.
    /// </summary>
    public GameObject GetARandomStar()
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < rowNum; ++i)
        {
            for (int j = 0; j < colNum; j++)
            {
                if (starsMatrix[i, j] != null)
                {
                    list.Add(starsMatrix[i, j]);
                }
            }
        }

        int index = UnityEngine.Random.Range(0, list.Count);

        return list[index] as GameObject;
    }

    /// <summary>
    /// Adds the star without setting its selected flag or checking for duplicates.
    /// </summary>
    public void AddOneStarToSelectList(GameObject star)
    {
        selectedList.Enqueue(star);
    }

    /// <summary>
    /// Pops whatever GetAroundStars put in selectedList when the hammer was aimed.
    /// </summary>
    public void ReleaseHammerSkill(GameObject selectStar)
    {
        Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emHammer);
        Managers.mUIManager.inGameUI.HideHammer();
        Managers.mUIManager.inGameUI.UpdateSkillCountText();
        DeleteSelectedList();
    }


    /// <summary>
    /// Shuffles which cell each star occupies while colors stay with their stars; the selection is
    /// cleared first.
    /// </summary>
    public void ReleaseExchangeSkill()
    {
        Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emExchange);
        Managers.mUIManager.inGameUI.UpdateSkillCountText();
        UnlightSelectStarsAndClear();

        ArrayList starArray = new ArrayList();
        for (int i = 0; i < rowNum; ++i)
        {
            for (int j = 0; j < colNum; j++)
            {
                if (starsMatrix[i, j] != null)
                {
                    starArray.Add(starsMatrix[i, j]);
                }
            }
        }

        //用洗牌的算法对数组进行打乱
        for (int i = 0; i < starArray.Count; ++i)
        {
            int index = UnityEngine.Random.Range(0, starArray.Count);
            if (index != i)
            {
                GameObject temp = starArray[i] as GameObject;
                starArray[i] = starArray[index];
                starArray[index] = temp;
            }
        }

        // Walks occupied cells in row-major order and swaps the index of the k-th cell's star with
        // that of starArray[k]. Each swap exchanges two existing indices, so stars keep distinct
        // occupied cells, and the matrix holds the old layout until the loop below rewrites it.
        int k = 0;
        for (int i = 0; i < rowNum; ++i)
        {
            for (int j = 0; j < colNum; j++)
            {
                if (starsMatrix[i, j] != null)
                {
                    GameObject star1 = starsMatrix[i, j];
                    GameObject star2 = starArray[k] as GameObject;

                    Star sta1 = star1.GetComponent<Star>();
                    Star sta2 = star2.GetComponent<Star>();

                    int tmpI = sta1.index_i;
                    int tmpJ = sta1.index_j;
                    sta1.setIndex_ij(sta2.index_i, sta2.index_j);
                    sta2.setIndex_ij(tmpI, tmpJ);

                    k++;
                }
            }
        }

        //把starArray中的内容渲染出现
        foreach (GameObject sgb in starArray)
        {
            Star sta = sgb.GetComponent<Star>();
            // Writes each star into its new cell, then animates it to local (0, -1.5, 0) after a
            // short random delay and on to its slot.
            starsMatrix[sta.index_i, sta.index_j] = sgb;
            //LeanTween动画更新(抽象外面)
            LeanTween.moveLocal(sgb, new Vector3(0, -1.5f, 0), 0.2f).setDelay(UnityEngine.Random.Range(0.01f, 0.1f)).setOnComplete(()=> {
                LeanTween.moveLocal(sgb, getPositionByIndex(sta.index_i, sta.index_j), 0.2f);
            });

        }

        starArray.Clear();
        //风暴特效
        Managers.mUIManager.inGameUI.ShowTornado(0.5f);
    }


    /// <summary>
    /// Recolors every selected star to targetColorId by changing both its sprite and its color id,
    /// then clears the selection; starsImage must have an entry for that id.
    /// </summary>
    public void ReleaseBrushSkill(int targetColorId)
    {
        Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emBrush);
        Managers.mUIManager.inGameUI.HideBrush();
        Managers.mUIManager.inGameUI.UpdateSkillCountText();
        foreach (var sgb in selectedList)
        {
            sgb.GetComponent<SpriteRenderer>().sprite = Managers.mResourceManager.starsImage[targetColorId];
            sgb.GetComponent<Star>().color = targetColorId;
        }
        UnlightSelectStarsAndClear();
    }

    /// <summary>
    /// Selects the tapped star and its up to eight neighbors in the 3 by 3 block, skipping edges
    /// and empty cells. The center goes in last; flags are set but nothing is lit.
    /// </summary>
    public void GetAroundStars(GameObject selectStar)
    {
        UnlightSelectStarsAndClear();
        Star star = selectStar.GetComponent<Star>();
        int i = star.index_i;
        int j = star.index_j;

        

        if ((i < 9) && ((j >= 1) && (starsMatrix[i + 1, j - 1] != null)))
        {
            selectedList.Enqueue(starsMatrix[i + 1, j - 1]);
        }
        if ((i < 9) && (starsMatrix[i + 1, j] != null))
        {
            selectedList.Enqueue(starsMatrix[i + 1, j]);
        }
        if ((i < 9) && (j < 9) && (starsMatrix[i + 1, j + 1] != null))
        {
            selectedList.Enqueue(starsMatrix[i + 1, j + 1]);
        }
        if ((j < 9) && (starsMatrix[i, j + 1] != null))
        {
            selectedList.Enqueue(starsMatrix[i, j + 1]);
        }
        if ((i >= 1) && (j < 9) && (starsMatrix[i - 1, j + 1] != null))
        {
            selectedList.Enqueue(starsMatrix[i - 1, j + 1]);
        }
        if ((i >= 1) && (starsMatrix[i - 1, j] != null))
        {
            selectedList.Enqueue(starsMatrix[i - 1, j]);
        }
        if ((i >= 1) && (j >= 1) && (starsMatrix[i - 1, j - 1] != null))
        {
            selectedList.Enqueue(starsMatrix[i - 1, j - 1]);
        }
        if ((j >= 1) && (starsMatrix[i, j - 1] != null))
        {
            selectedList.Enqueue(starsMatrix[i, j - 1]);
        }
        selectedList.Enqueue(selectStar);

        foreach (GameObject sgb in selectedList)
        {
            Star sta = sgb.GetComponent<Star>();
            sta.selected = true;
            
        }
    }

    /// <summary>
    /// Raises each star's sorting order, shows its tag and bounces it 0.2 up and back, 0.05 seconds
    /// each way, playing the select sound as each bounce ends.
    /// </summary>
    public void LightSelectStars()
    {
        foreach (var star in selectedList)
        {
            Star objectStar = star.GetComponent<Star>();
            objectStar.SetSortingOrder(1);
            objectStar.ShowSelectedTag(true);
            //点亮抖动一下
            LeanTween.moveLocalY(star, star.transform.localPosition.y + 0.2f, 0.05f).setLoopPingPong(1).setOnComplete(() => {
                Managers.mAudioManager.PlayAudioEffect(AudioEffectType.emSelectStar);
            });
        }
    }

    /// <summary>
    /// Resets order, flag and tag on every selected star before emptying the queue, so no flag
    /// outlives the queue.
    /// </summary>
    public void UnlightSelectStarsAndClear()
    {
        foreach (var star in selectedList)
        {
            Star objectStar = star.GetComponent<Star>();
            objectStar.SetSortingOrder(0);
            objectStar.selected = false;
            objectStar.ShowSelectedTag(false);
        }
        selectedList.Clear();
    }
}
