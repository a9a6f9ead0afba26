/*
 * Owns the single Player. On Start it subscribes to talent selection, installs the
 * attribute-change handler, builds the player, and hooks it to scene loads and AutoNext; OnDestroy
 * removes those hooks.
 */
using UnityEngine;

public class PlayerManager : MonoSingle<PlayerManager>
{
    public Player Player { get; private set; }

    private IUnRegister _selectTalent;

    private void Start()
    {
        _selectTalent = MonoSingle<EventSystemManager>.Instance.Register<SelectTalentEvent>(AddTalent);
        SingleBase<PlayerEvent>.Instance.ChangeAttribute = ChangeAttribute;
        InitPlayer();

        MonoSingle<SceneLoad>.Instance.SceneLoadEndEvent   += Player.CheckLoginDayAchievement;
    }

    /// <summary>
    /// Takes this player off the handlers that outlive the scene.
    /// </summary>
    private void OnDestroy()
    {
        _selectTalent?.UnRegister();
        if (Player != null)
        {
            AutoNext.NextAction -= Player.RunNext;
            MonoSingle<SceneLoad>.Instance.SceneLoadEndEvent -= Player.CheckLoginDayAchievement;
        }
    }

    public void InitPlayer()
    {
        // The player is created and hooked to AutoNext only once; later calls only reinitialise
        // it, so RunNext is never subscribed twice.
        if (Player == null)
        {
            Player = new Player();
            //监听下一次事件
            AutoNext.NextAction += Player.RunNext;
        }

        Player.Init(MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit);
        Player.ResetPlayerStartAttribute();

        //否则通过读取存档 初始化属性阈值
        Player.InitAttribute();
    }

    private int ChangeAttribute(int typeId, int value)
    {
        // With GameState.FateWheel set, changes go to the saved starting attributes; otherwise
        // they go to the current run's player.
        return GameState.FateWheel
                   ? MonoSingle<UserPrefsManager>.Instance.ChangeInitAttribute(typeId, value)
                   : Player.ChangeAttribute(typeId, value);
    }

    private void AddTalent(SelectTalentEvent selectTalent)
    {
        Player.AddTalent(selectTalent);
    }
}
