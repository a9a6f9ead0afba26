/*
 * Singleton that loads and unloads scenes additively in coroutines, checking each async operation
 * once at the end of every frame and raising start and end events around it. When a
 * LoadDataSuccess event arrives it loads the Gaming scene without the loading display, then turns
 * off the UI camera and the loading canvas. The public event fields start as empty delegates, so
 * they can be invoked without null checks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoad: MonoSingle<SceneLoad>
{
    #region 加载

    private WaitForEndOfFrame _wait=new WaitForEndOfFrame();

    private bool _bLoading = false;

    private string _strLoadSceneName;

    private GameObject m_objLoadProgress;

    [SerializeField] private GameObject _uiCamera;
    
    [SerializeField] private GameObject _loadCanva;

    #endregion

    #region 全局事件

    /// <summary>
    /// The bool passed in says whether a loading display was requested.
    /// </summary>
    public  System.Action<bool> SceneLoadStartEvent = (e)=>
    {
    };

    public  System.Action SceneLoadEndEvent = () =>
    {
    };

    public  System.Action SceneUnLoadStartEvent = () =>
    {
    };

    public  System.Action SceneUnLoadEndEvent = () =>
    {
    };

    #endregion

    private void Start()
    {
        MonoSingle<EventSystemManager>.Instance.Register<LoadDataSuccess>(e => StartCoroutine(LoadGameScene()));
    }

    public IEnumerator LoadGameScene()
    {
        yield return LoadSceneHandler("Gaming",false);
        // This runs only after the scene has finished loading, because the coroutine first waits
        // for LoadSceneHandler to complete.
        _uiCamera.SetActive(false);
        _loadCanva.SetActive(false);
    }

    public void LoadScene(string strLevelName,bool isShowLoading=true)
    {
        StartCoroutine(LoadSceneHandler(strLevelName,isShowLoading));
    }

    public void UnLoadScene(string strLevelName)
    {
        StartCoroutine(UnLoadSceneHandler(strLevelName));
    }


    #region 加载回调

    private IEnumerator LoadSceneHandler(string sceneName,bool isShowLoading)
    {
        Debug.Log("scene load start "+ sceneName);
        SceneLoadStartEvent(isShowLoading);
        _strLoadSceneName = sceneName;
        _bLoading = true;
        // Additive mode keeps the scenes already loaded, so the new scene is added beside them and
        // does not replace them.
        var loadPorcess = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        loadPorcess.allowSceneActivation = true;

        while (!loadPorcess.isDone)
        {
            yield return _wait;
        }
        SceneLoadEndEvent();
        Debug.Log("scene load end "+ sceneName);
    }

    private IEnumerator UnLoadSceneHandler(string sceneName)
    {
        Debug.Log("unload start "+ sceneName);
        SceneUnLoadStartEvent();
        var unloadProcess = SceneManager.UnloadSceneAsync(sceneName);

        while (!unloadProcess.isDone)
        {
            yield return _wait;
        }
        SceneUnLoadEndEvent();
        Debug.Log("unload end "+ sceneName);
    }

    #endregion

}
