/*
 * Changes how the fight sub scene is shown for string panel data: if it is not yet shown and the
 * scene exists, the ToolBar module is shown when inactive, the fight scene is activated and its
 * resources refreshed, and the private _isShow is set. Any other data goes to the handler's own
 * Show.
 */
using Dalnoro.App.EasyCamera;
using Dalnoro.App.Fight;
using Dalnoro.App.HotswapClasses;
using Dalnoro.App.UI;

namespace Dalnoro.Hotfix
{
    [wxb.ReplaceType(typeof(FightSubSceneHandler))]
    [wxb.AutoInitAndRelease]
    class HotFightSubSceneHandler
    {
        private static wxb.Hotfix __Hotfix_Show;
        [wxb.ReplaceFunction]
        static void Show(FightSubSceneHandler handler, object panelData)
        {
            if (panelData is string)
            {
                bool _isShow = (bool)ClassPrivateTool.GetPrivateField(handler, "_isShow");
                if (!_isShow && handler.fightScene != null)
                {
                    if (!UIManager.IsModuleActiveInHierarchy("ToolBar"))
                    {
                        UIManager.ShowModule("ToolBar", true);
                    }
                    handler.fightScene.gameObject.SetActive(true);
                    handler.fightScene.RefreshRes();
                    _isShow = true;
                    ClassPrivateTool.SetPrivateField(handler, "_isShow", _isShow);
                }
            }
			else
            {
                __Hotfix_Show.Invoke(handler, panelData);
            }
        }
    }
}
