// The engine's part: creates the game's start as the engine would, then reads commands from standard
// input, a line each, and runs frames between them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Dalnoro.App;
using Dalnoro.App.Activity;
using Dalnoro.App.Fight;
using Dalnoro.App.Property;
using Dalnoro.App.UI;
using Dalnoro.App.Util;
using Dalnoro.Defined;
using Dalnoro.Enums;
using Dalnoro.Hotfix;
using Dalnoro.Module;
using UnityEngine;

namespace Example
{
	public class Program
	{
		const string Help = "commands: open <module> [data...] | click <module>/<path> | drag <module>/<path> [<path>] | wait <seconds> | print <module> | quit";

		int _tipsShown;

		// The activity panels hosted as their parent windows would host them, by name.
		static readonly Dictionary<string, GameObject> _hosted = new Dictionary<string, GameObject>();

		public static int Main(string[] args)
		{
			string baseDir = AppContext.BaseDirectory;
			string config = Environment.GetEnvironmentVariable("DALNORO_CONFIG") ?? Path.Combine(baseDir, "Config");
			string data = Environment.GetEnvironmentVariable("DALNORO_DATA") ?? Path.Combine(baseDir, "PlayerData.json");
			Start(config, data);
			Console.WriteLine(Help);
			Program program = new Program();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
				{
					break;
				}
				Console.Write(program.Run(line));
			}
			return 0;
		}

		/// <summary>Creates the game's start object with its settings and runs its first frame.</summary>
		public static void Start(string configFolder, string serverDataFile)
		{
			foreach (GameObject go in _hosted.Values)
			{
				UnityEngine.Object.Destroy(go);
			}
			_hosted.Clear();
			GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
			main.configFolder = configFolder;
			main.serverDataFile = serverDataFile;
			Frame.Run(0);
		}

		/// <summary>Runs one command and returns what it prints.</summary>
		public string Run(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return "";
			}
			try
			{
				switch (words[0])
				{
					case "open":
						object data = ModuleData(words);
						if (data is ActivityInfo && typeof(IGameHotFixActivityPanelInterface).IsAssignableFrom(HotfixItem.FindHotfixType(words[1])))
						{
							Host(words[1], (ActivityInfo)data);
						}
						else
						{
							UIManager.ShowModule(words[1], data);
							InitItem(words);
							InitHosted(words);
						}
						Frame.Run(0);
						return Print(words[1]);
					case "click":
						// The path may hold spaces ("Scroll View").
						return Click(line.Trim().Substring(words[0].Length).Trim());
					case "drag":
						return Drag(words[1], words.Length > 2 ? words[2] : null);
					case "wait":
						Frame.Run(float.Parse(words[1]));
						return "";
					case "print":
						return Print(words[1]);
				}
			}
			catch (IndexOutOfRangeException)
			{
			}
			catch (Exception e)
			{
				// As the engine does, an exception in the game's code is logged and the game goes on.
				return "error: " + e.GetType().Name + ": " + e.Message + "\n";
			}
			return Help + "\n";
		}

		// The data a module is opened with: a number, or nothing.
		static object ModuleData(string[] words)
		{
			uint number;
			if (words.Length < 3)
			{
				return null;
			}
			if (words[1] == "FightSettingPanel2")
			{
				// A fight way, and the boss activity's id or the hero legend node's hero level; "save" for the
				// save mode, "snowSave" to go on to the fight once saved.
				FightParam param = new FightParam { fightWayType = int.Parse(words[2]), isSaveMode = words.Contains("save"), goCallBack = FightManager.StartFight };
				uint extra;
				uint.TryParse(words.Length > 3 ? words[3] : "", out extra);
				if (words.Contains("snowSave"))
				{
					param.passHotData["snowSave"] = "1";
				}
				param.extraInfo = new ActivityInfo { id = extra };
				param.emptyHotObject["HeroLegend"] = new HeroLegendLevelNodeDefintion { heroLevel = (int)extra };
				return param;
			}
			if (words[1].EndsWith("FormationPanel"))
			{
				// A fight way, and "save" for the save mode (a throne arena's teams fixed with "locked"); the mode's screen goes on to the fight.
				FightParam fight = new FightParam { fightWayType = int.Parse(words[2]), isSaveMode = words.Contains("save"), goCallBack = words.Contains("save") ? null : (Action<FightParam>)FightManager.StartFight };
				return words[1] == HotfixUIModuleName.ThroneArenaFormationPanel ? ThroneArenaSetting(fight, !words.Contains("locked")) : fight;
			}
			if (words[1] == "FightStatisticsPanel")
			{
				// The n-th fight played since the start.
				return FightManager.fightLogs[int.Parse(words[2]) - 1];
			}
			if (uint.TryParse(words[2], out number) && words[1].StartsWith("Activity"))
			{
				// An activity's module gets the activity of that id.
				return ActivityManager.GetActivityInfo(number);
			}
			return uint.TryParse(words[2], out number) ? (object)number : words[2];
		}

		/// <summary>Hosts the activity panel as its parent window would: a HotfixActivityUsualPanel on its prefab, given the activity.</summary>
		static GameObject Host(string panel, ActivityInfo info)
		{
			GameObject go;
			if (!_hosted.TryGetValue(panel, out go))
			{
				go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + panel));
				go.name = panel;
				_hosted[panel] = go;
				go.AddComponent<HotfixActivityUsualPanel>();
			}
			go.GetComponent<HotfixActivityUsualPanel>().Init(info);
			return go;
		}

		// An open module, or a hosted panel.
		public static GameObject Module(string name)
		{
			GameObject go;
			if (name == "FightScene")
			{
				return FightManager.fightSubSceneHandler.fightScene ? FightManager.fightSubSceneHandler.fightScene.gameObject : null;
			}
			return UIManager.GetModule(name) ?? (_hosted.TryGetValue(name, out go) ? go : null);
		}

		// An item opened with an activity (not a panel) gets its Init as its parent list would call it,
		// with the parameters it takes: the activity, its entry of the sub id given (else the first),
		// the pile-prize row's data, or a loop row's record holding the card-day icon's data; then RefreshUI.
		static void InitItem(string[] words)
		{
			ActivityInfo info = UIManager.GetModuleData(words[1]) as ActivityInfo;
			object item = UIManager.GetModule(words[1]).GetComponent<HotfixItem>().panel;
			if (info == null || item == null || item is IGameHotFixPanelInterface)
			{
				return;
			}
			ActivityChildDefinition child = info.definition.childList.Find(c => words.Length < 4 || c.subId == uint.Parse(words[3]));
			MethodInfo init = item.GetType().GetMethod("Init");
			init.Invoke(item, init.GetParameters().Select(p => ItemArg(p.ParameterType, info, child)).ToArray());
			(item as IGameHotFixLoopItemInterface)?.RefreshUI();
		}

		static object ItemArg(Type type, ActivityInfo info, ActivityChildDefinition child)
		{
			if (type == typeof(ActivityInfo))
			{
				return info;
			}
			if (type == typeof(ActivityPilePrizeItemInfo))
			{
				PilePrizeInfo pInfo = ActivityManager.activityPilePrizeHandler.GetListById(info).Find(p => p.subId == child.subId);
				return new ActivityPilePrizeItemInfo { activityInfo = info, activityDef = pInfo.Definition, pInfo = pInfo };
			}
			if (type != typeof(object))
			{
				return child;
			}
			ActivityLoginDayDefinition day = (ActivityLoginDayDefinition)child;
			ActivityCardDayIconInfo icon = new ActivityCardDayIconInfo { def = day, award = day.getList.list[0] };
			return new HotfixCurrencyLoopBaseInfo { hotfixExtendedDict = new Dictionary<string, object> { { "Info", icon } } };
		}

		static Action<uint, uint, string, int?> _monopolyParent;

		// An item whose parent window is not in the project gets the Init that parent gives it, with
		// the data built from the number: an activity id, or an award id for a golden egg's awards.
		static void InitHosted(string[] words)
		{
			uint id;
			HotfixItem host = UIManager.GetModule(words[1]).GetComponent<HotfixItem>();
			if (host == null || words.Length < 3 || !uint.TryParse(words[2], out id))
			{
				return;
			}
			if (host.panel is SampleLuckDrawGroup)
			{
				((SampleLuckDrawGroup)host.panel).Init(id);
			}
			else if (host.panel is MonopolySpeicalGroup)
			{
				// The group's prefab holds three cards; its parent turns the picked one once the pick is answered.
				MonopolySpeicalGroup group = (MonopolySpeicalGroup)host.panel;
				Transform lattice = host.transform.Find("Lattice");
				host.gameObject.SetActive(false);
				for (int i = lattice.childCount; i < 3; i++)
				{
					UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Card"), lattice).name = "Card" + i;
				}
				host.gameObject.SetActive(true);
				group.Init(new MonoGameDate(ActivityManager.GetActivityInfo(id)));
				ActivityManager.OnJoinActivityEvent -= _monopolyParent;
				_monopolyParent = (activityId, subId, type, param) => { if (activityId == id) group.ShowSpeicalCard(); };
				ActivityManager.OnJoinActivityEvent += _monopolyParent;
			}
			else if (host.panel is ActivityGoldenEggsAwardItem)
			{
				HotfixCurrencyLoopBaseInfo info = new HotfixCurrencyLoopBaseInfo { hotfixExtendedDict = new Dictionary<string, object>() };
				info.hotfixExtendedDict["geDef"] = AwardDefined.GetInstance().GetAwardDefinition(id).reward;
				((ActivityGoldenEggsAwardItem)host.panel).Init(info);
			}
		}

		// The throne arena's own screen opens its formation so: the teams saved as formations way to way+2
		// and the player's heroes; its save stores the teams, then answers the formation.
		static FormationsSettingOpenParm ThroneArenaSetting(FightParam fight, bool canSet)
		{
			FormationsSettingOpenParm setting = new FormationsSettingOpenParm { fightParam = fight, heroList = HotfixHeroManager.GetCanFightHeroList(), heroSort = UnitSortUtil.HeroSort_Lv_Rank_Camp_Id_Uid, canSetHeroAndPet = canSet };
			for (int i = 0; i < 3; i++)
			{
				FightSettingInfo saved = FightManager.formationHandler.GetFormation(fight.fightWayType + i) ?? new FightSettingInfo();
				FightSettingInfo team = new FightSettingInfo { list = saved.list };
				if (saved.petUid != 0)
				{
					team.petList.Add(new FightPositionInfo { uid = (uint)saved.petUid });
				}
				setting.dataSource.Add(team);
			}
			setting.onClickSave = () => FightManager.formationHandler.SaveFormations(setting.dataSource.ConvertAll(team => new FightSettingInfo
			{
				fightWayType = team.fightWayType,
				petUid = team.petList.Count > 0 ? team.petList[0].uid : 0,
				list = team.list.ConvertAll(p => new FightPositionInfo { uid = p.uid, unitId = p.unitId }),
			}), () => ((ThroneArenaFormationPanel)UIManager.GetModule(HotfixUIModuleName.ThroneArenaFormationPanel).GetComponent<HotfixItem>().panel).OnSaveFormationCallBack());
			return setting;
		}

		// The active object at the module's path, or null.
		static Transform Target(string path)
		{
			int slash = path.IndexOf('/');
			GameObject module = Module(slash < 0 ? path : path.Substring(0, slash));
			Transform target = module == null ? null : slash < 0 ? module.transform : Find(module.transform, path.Substring(slash + 1));
			return target != null && target.gameObject.activeInHierarchy ? target : null;
		}

		// Drops the dragged object on the target, a path in the same module (its onDrop), or, with no
		// target, drags it off (its onDragEnd).
		string Drag(string path, string targetPath)
		{
			Transform dragged = Target(path);
			Transform target = targetPath == null ? dragged : Target(path.Substring(0, path.IndexOf('/') + 1) + targetPath);
			UIEventListener listener = dragged == null || target == null ? null : target.gameObject.GetComponents<UIEventListener>().FirstOrDefault();
			if (listener == null || (targetPath == null ? listener.onDragEnd == null : listener.onDrop == null))
			{
				return "nothing to drag at " + path + (targetPath == null ? "" : " onto " + targetPath) + "\n";
			}
			if (targetPath == null)
			{
				listener.onDragEnd(dragged.gameObject);
			}
			else
			{
				listener.onDrop(target.gameObject, dragged.gameObject);
			}
			Frame.Run(0);
			return "";
		}

		string Click(string path)
		{
			Transform target = Target(path);
			UIEventListener listener = target == null ? null : target.gameObject.GetComponents<UIEventListener>().FirstOrDefault();
			if (listener == null || listener.onClick == null)
			{
				return "nothing to click at " + path + "\n";
			}
			listener.onClick(target.gameObject);
			Frame.Run(0);
			return "";
		}

		// Follows the path; a part "name#n" is the n-th child of that name (from 0), for lists whose rows share a name.
		public static Transform Find(Transform t, string path)
		{
			foreach (string part in path.Split('/'))
			{
				string[] nameIndex = part.Split('#');
				int n = nameIndex.Length > 1 ? int.Parse(nameIndex[1]) : 0;
				Transform next = null;
				for (int i = 0; t != null && i < t.childCount && next == null; i++)
				{
					if (t.GetChild(i).name == nameIndex[0] && n-- == 0)
					{
						next = t.GetChild(i);
					}
				}
				t = next;
			}
			return t;
		}

		/// <summary>The module's tree, then the float tips shown since the last print.</summary>
		public string Print(string moduleName)
		{
			StringBuilder sb = new StringBuilder();
			GameObject module = Module(moduleName);
			if (module == null)
			{
				sb.Append("no module " + moduleName + "\n");
			}
			else
			{
				PrintTree(sb, module.transform, 0);
				HotfixItem host = module.GetComponents<HotfixItem>().FirstOrDefault();
				if (host != null && host.panel == null && module.GetComponents<MonoBehaviour>().All(c => c is HotfixItem || !(c.GetType().Namespace ?? "").StartsWith("Dalnoro")))
				{
					// A blank placeholder module: the data it was opened with.
					PrintData(sb, UIManager.GetModuleData(moduleName), 1);
				}
			}
			List<string> tips = UIManager.floatTips;
			for (; _tipsShown < tips.Count; _tipsShown++)
			{
				sb.Append("tip: " + tips[_tipsShown] + "\n");
			}
			return sb.ToString();
		}

		// A number or text as it is; a list, its items; another object, its public fields, one level deep.
		static void PrintData(StringBuilder sb, object data, int depth)
		{
			string pad = new string(' ', depth * 2);
			if (data == null || data is string || data.GetType().IsPrimitive || data is Delegate)
			{
				sb.Append(data == null ? "" : pad + data + "\n");
			}
			else if (data is System.Collections.IEnumerable)
			{
				foreach (object item in (System.Collections.IEnumerable)data)
				{
					PrintData(sb, item, depth + 1);
				}
			}
			else
			{
				foreach (FieldInfo f in data.GetType().GetFields())
				{
					sb.Append(pad + f.Name + "=" + f.GetValue(data) + "\n");
				}
			}
		}

		static void PrintTree(StringBuilder sb, Transform t, int depth)
		{
			sb.Append(new string(' ', depth * 2)).Append(t.name);
			if (!t.gameObject.activeSelf)
			{
				sb.Append(" (inactive)");
			}
			// GetComponents, unlike GetComponent, adds nothing to a placeholder.
			foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
			{
				sb.Append(" text=\"" + label.text + "\"");
			}
			foreach (UISprite sprite in t.gameObject.GetComponents<UISprite>())
			{
				sb.Append(" sprite=" + sprite.spriteName);
			}
			foreach (UIProgressBar bar in t.gameObject.GetComponents<UIProgressBar>())
			{
				sb.Append(" value=" + bar.value);
			}
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++)
			{
				PrintTree(sb, t.GetChild(i), depth + 1);
			}
		}
	}
}
