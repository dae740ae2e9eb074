/*
 * Builds a horizontally paged list of promoted apps and keeps page indicator toggles in step with
 * the scroll position. Start waits for the config and creates one item per app. It then derives
 * the per-item and per-page fractions of the normalized scroll range, creates one toggle per page,
 * and enables input. The next and previous page buttons animate the ScrollRect toward a page
 * boundary, and Update maps the current position back to a page index every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Extend_ScrollViewApps : MonoBehaviour
{

    #region Inspector数据
    [Header("ScrollView")]
    public ScrollRect scrollRect;   //绑定ScrollRect  

    [Space(5), Header("prefab资源")]
    public Extend_ScrollViewAppsItem appItemPrefab;
    public Toggle togglePrefab;

    [Space(5), Header("UI父物体")]
    public Transform toggleParent;

    [Space(5), Header("音效")]
    public AudioClip audioClick;
    #endregion

    #region 其他数据
    public bool setInteractable
    {
        get
        {
            return isInteractable;
        }
        set
        {
            isInteractable = value;
        }
    }
    private Toggle[] toggles;
    private IEnumerator slideCoroutine;
    /// <summary>
    /// False until Start finishes, so the page buttons and Update do nothing before the toggles
    /// exist.
    /// </summary>
    private bool isInteractable = false;
    private int currentPageIndex = 0;   //当前页码
    private float ratePerItem;    //单个物体占滚动总长度的比例
    private float ratePerPage;    //单页占滚动总长度的比例
    /// <summary>
    /// Number of items on the last, partial page; zero when the count divides evenly.
    /// </summary>
    private int overflowItemNumber;
    #endregion

    #region 配置
    public int countPerPage = 3;  //每页显示的item数目
    #endregion

    #region MonoBehaviour function

    IEnumerator Start()
    {
        yield return Extend_AppsConfig.GetAppsConfig();
        Extend_App[] apps = Extend_AppsConfig.GetApps();

        for (int i = 0; i < apps.Length; i++)
        {
            AddAppItemToScrollView(apps[i]);
        }
        // Example: 7 apps at 3 per page give overflow 1, 3 pages, ratePerItem = 1/(7-3) = 0.25 and
        // ratePerPage = 0.75. The divisor is the number of items beyond the first visible page,
        // because that is how far the content scrolls; one or zero apps give ratePerItem 1.
        overflowItemNumber = apps.Length % countPerPage;
        int pageNumber = Mathf.CeilToInt(apps.Length / (countPerPage * 1f));   //根据数据数量计算出需要的页码数量
        ratePerItem = apps.Length <= 1 ? 1 : 1f / (apps.Length - countPerPage);
        ratePerPage = countPerPage * ratePerItem;
        InitToggles(pageNumber);
        isInteractable = true;
    }

    #endregion

    #region Creat && Init
    public void AddAppItemToScrollView(Extend_App app)
    {
        Extend_ScrollViewAppsItem item = Instantiate<Extend_ScrollViewAppsItem>(appItemPrefab, scrollRect.content);
        item.Init(ref app);
    }

    public void InitToggles(int count)
    {
        toggles = new Toggle[count];
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i] = Instantiate<Toggle>(togglePrefab, toggleParent);
        }
    }
    #endregion

    #region Control.
    public void NextPage()
    {
        if (!isInteractable)
        {
            return;
        }
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        // The extra 0.001 nudges the target past the boundary so Update's floor lands on the new
        // page; with ratePerPage 0.75, page 0 slides to 0.751, which Update maps to page 1.
        SlideTo(((currentPageIndex + 1) * ratePerPage) + 0.001f);
    }

    public void PreviousPage()
    {
        if (!isInteractable)
        {
            return;
        }
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        SlideTo(((currentPageIndex - 1) * ratePerPage) + 0.001f);
    }

    public void SlideTo(float targetPosition)
    {
        // A running slide is stopped first so two lerps never fight over the position.
        if (slideCoroutine != null)
        {
            StopCoroutine(slideCoroutine);
        }
        slideCoroutine = _SlideTo(targetPosition);
        StartCoroutine(slideCoroutine);
    }

    IEnumerator _SlideTo(float targetPosition)
    {
        float timer = 0f;
        float time = 0.5f;
        // Targets past either end, such as the page before the first, clamp to 0 or 1.
        targetPosition = Mathf.Clamp01(targetPosition);
        float currentPosition = scrollRect.horizontalNormalizedPosition;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // Lerps from the position captured at the start over 0.5 s; on the last frame
            // timer/time can exceed 1, which Lerp clamps.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(currentPosition, targetPosition, timer / time);
            yield return null;
        }
    }
    #endregion

    void SetToggleOn(int index)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i == index)
            {
                // Only toggles in the wrong state are changed, so correct toggles are not
                // reassigned every frame.
                toggles[i].isOn = true;
            }
            else if (toggles[i].isOn)
            {
                toggles[i].isOn = false;
            }
        }
    }

    void Update()
    {
        if (!isInteractable)
        {
            return;
        }
        float normalizedPosition = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition);
        // The last page wins once the position is within half the partial page's width of 1. With
        // 7 apps, 0.9 + 1*0.25/2 = 1.025 gives page 2, while 0.5 + 0.125 < 1 falls back to
        // floor(0.5/0.75) = 0.
        if (normalizedPosition + overflowItemNumber * ratePerItem / 2f >= 1)
        {
            currentPageIndex = toggles.Length - 1;
        }
        else
        {
            currentPageIndex = Mathf.Clamp(Mathf.FloorToInt(normalizedPosition / ratePerPage), 0, toggles.Length - 1);
        }
        SetToggleOn(currentPageIndex);
    }

}
