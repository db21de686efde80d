/*
 * Base scene manager system. On start it applies the saved language setting, provided the globals
 * object exists. The private Destroy routes into the virtual OnDestroy hook so subclasses can add
 * teardown.
 */
using UnityEngine;
using UnityEngine.Rendering;
using yaga.code.engine;
using yaga.code.engine.JSON.Wrappers;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.game_states;
using yaga.code.game.game_states.behaviours;
using yaga.code.game.sudice;
using yaga.code.game.utils;
using WaitForSeconds = UnityEngine.WaitForSeconds;

public class YagaSceneManager : YagaSystem
{
    private void Destroy()
    {
        OnDestroy();
    }

    protected override void OnStart()
    {
        // Base start logic runs before the language change, so anything it sets up is in place
        // first.
        base.OnStart();
        
        if (Globals.Instance != null)
        {
            LocalizedStrings.ChangeLanguage(YagaGame.MetaData.Settings.LanguageCode);
        }
    }

    protected virtual void OnDestroy()
    {
        
    }

}
