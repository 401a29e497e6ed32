/*
 * Adds a resource toolbar to a capsule-toy activity panel. Init sets a fixed id of 50158, runs the
 * base panel setup, turns on the second sound of the animation group and then builds the toolbar.
 * The toolbar appears only when the activity defines title items. Each toolbar entry whose related
 * activity is a shop with child entries gets a plus button that opens the shop resource exchange
 * panel.
 */
using System.Reflection;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Sproto;

namespace Dalnoro.Module
{
    public class ActivityCapsuleToyPanel2 : ActivityCapsuleToyPanel
    {
        public override void Init(App.Activity.ActivityInfo info)
        {
            // Assigned before base.Init runs, so anything base.Init reads from fixedId sees 50158.
            fixedId = 50158;
            base.Init(info);
            animGroup.playSound2 = true;
            ResInit();
        }

        private void ResInit()
        {
            UnityEngine.Transform resParent = base.transform.Find("ResourcesToolBar1");
            if (resParent != null)
            {
                
                // The toolbar is shown only when there is at least one title item; with none, or
                // with no activity info, the else branch hides the child.
                if (activityInfo != null && activityInfo.definition.titleItemId != null && activityInfo.definition.titleItemId.Length > 0)
                {
                    resParent.gameObject.SetActive(true);
                    resParent.transform.localPosition = new UnityEngine.Vector3(500, 316);
                    var infoList = App.Utils.ComponentUtil.CreateResourceBar(activityInfo.definition.titleItemId);
                    ResourcesToolBarInfo info = new ResourcesToolBarInfo();
                    info.parent = resParent.gameObject;
                    info.infoList = infoList;
                    uint[] relationIds = activityInfo.definition.relationIds;
                    if (relationIds != null)
                    {
                        // Toolbar entries and relation ids are paired by index, and only as far as
                        // the shorter list goes. With 3 resource entries and 2 relation ids, only
                        // entries 0 and 1 can get an exchange handler.
                        var arrayLength = System.Math.Min(infoList.Count, relationIds.Length);
                        for (int i = 0; i < arrayLength; i++)
                        {
                            var acinfo = App.Activity.ActivityManager.GetActivityInfo(relationIds[i]);
                            if (acinfo != null && acinfo.definition.type == "shop")
                            {
                                if (acinfo.definition.childList != null && acinfo.definition.childList.Count > 0)
                                {
                                    // The lambda captures this iteration's acinfo, so each button
                                    // opens the exchange panel for its own related shop.
                                    infoList[i].addButtonBack = (id) =>
                                    {
                                        App.UI.UIManager.ShowModule(HotfixUIModuleName.ActivityShopResourcesExchangePanel,
                                                                      acinfo);
                                    };
                                }
                            }
                        }
                    }
                    // The widget key is the panel object's name plus a suffix, so panels with
                    // different names get separate toolbars.
                    App.UI.UIManager.ShowWidget("ResourcesToolBar", this.panel.gameObject.name + "ResourcesToolBar", info, "c");
                }
                else
                {
                    resParent.gameObject.SetActive(false);
                }
            }
        }
    }
}
