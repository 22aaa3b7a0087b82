using System;
using System.Collections.Generic;
using System.Text;
using BeldeVia.Server;
using UnityEngine;

namespace BeldeVia.Run
{
    // Does the engine's part for a console: boots GameManager, runs frames and turns command lines into UI events.
    public class Host
    {
        private Dictionary<GameObject, int> mShownAt = new Dictionary<GameObject, int>();
        private HashSet<GameObject> mActive = new HashSet<GameObject>();
        private int mShowCount;
        private GameServer mServer;

        public bool Quit { get; private set; }

        // Starts the game server stand-in on loopback, unless the setting BELDEVIA_SERVER points at another host or at a port already served.
        // It keeps its state in GameServer.json of the save folder, so each save folder has its server; hosts that share it use the first one's.
        public void StartServer(string prefsFolder)
        {
            string setting = Environment.GetEnvironmentVariable("BELDEVIA_SERVER");
            int port = 0;
            if (!string.IsNullOrEmpty(setting))
            {
                int colon = setting.LastIndexOf(':');
                string host = setting.Substring(0, colon);
                if (host != "127.0.0.1" && host != "localhost")
                {
                    return;
                }
                port = int.Parse(setting.Substring(colon + 1));
            }
            mServer = new GameServer();
            mServer.StateFile = System.IO.Path.Combine(prefsFolder, "GameServer.json");
            try
            {
                mServer.Start(port);
            }
            catch (System.Net.Sockets.SocketException)
            {
                // another host's server already listens there: this game plays on it too
                mServer = null;
                return;
            }
            GameLoginManager.ServerAddress = "127.0.0.1:" + mServer.Port;
        }

        public void Boot(string prefsFolder)
        {
            if (!string.IsNullOrEmpty(prefsFolder))
            {
                PlayerPrefs.Folder = prefsFolder;
            }
            new GameObject("GameManager").AddComponent<GameManager>();
            Track();
        }

        // Runs one command line and returns what it prints.
        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                return string.Empty;
            }
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (cmd)
            {
                case "frames":
                    int n;
                    if (!int.TryParse(arg, out n) || n < 0)
                    {
                        return "usage: frames N";
                    }
                    Frames(n);
                    return string.Empty;
                case "click":
                    return Send(arg, "OnClick", null);
                case "press":
                    return Send(arg, "OnPress", true);
                case "release":
                    return Send(arg, "OnPress", false);
                case "input":
                    return DoInput(arg);
                case "show":
                    return Show();
                case "quit":
                    EngineHost.Quit();
                    Quit = true;
                    if (mServer != null)
                    {
                        mServer.Stop();
                    }
                    return "bye";
                default:
                    return "unknown command: " + cmd + " (frames N, click NAME, press NAME, release NAME, input NAME TEXT, show, quit)";
            }
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                EngineHost.Step();
                Track();
                if (CPackageTransceiver.GameServer.Waiting)
                {
                    System.Threading.Thread.Sleep(2);
                }
            }
        }

        // The open windows, the most recently shown first.
        public List<GameObject> Windows()
        {
            Track();
            List<GameObject> list = new List<GameObject>(mActive);
            list.Sort((a, b) => mShownAt[b].CompareTo(mShownAt[a]));
            return list;
        }

        // The active object of that name (or path a/b/c) in the open windows; made under a placeholder window if absent:
        // the window a path names, or the newest when it names none. None if it is inactive or its window is not open.
        public GameObject Find(string path)
        {
            List<GameObject> windows = Windows();
            string[] parts = path.Split('/');
            GameObject found = Look(windows, parts, false);
            if (found != null)
            {
                return found;
            }
            bool named = parts.Length > 1 && windows.Exists(w => w.name == parts[0]);
            if (Look(windows, parts, true) != null || parts.Length > 1 && !named && Look(windows, new[] { parts[0] }, true) == null)
            {
                return null;
            }
            GameObject model = named ? null : FindModel(path);
            if (model != null)
            {
                return model;
            }
            foreach (GameObject wnd in windows)
            {
                if (wnd.IsPlaceholder && (!named || wnd.name == parts[0]))
                {
                    string rest = parts.Length > 1 && wnd.name == parts[0] ? path.Substring(parts[0].Length + 1) : path;
                    Transform t = Helper.Find(wnd.transform, rest, false);
                    return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
                }
            }
            return null;
        }

        // The object at that path in the open windows, first in the newest; with hidden, inactive ones too.
        private static GameObject Look(List<GameObject> windows, string[] parts, bool hidden)
        {
            foreach (GameObject wnd in windows)
            {
                GameObject go = parts.Length > 1 && wnd.name == parts[0] ? FindPath(wnd, parts, 1, hidden) : FindPath(wnd, parts, 0, hidden);
                if (go != null)
                {
                    return go;
                }
            }
            return null;
        }

        // What a command answers when Find finds nothing: the object is inactive, or its window is not open.
        private string Missing(string path)
        {
            return (Look(Windows(), path.Split('/'), true) != null ? "hidden: " : "not found: ") + path;
        }

        // A tappable 3D model in the scene (one with a collider), as NGUI's UICamera sends taps to scene colliders too.
        // Units are named <resID>_<serial>, so "1" is the first model of role 1.
        private static GameObject FindModel(string name)
        {
            Queue<Transform> queue = new Queue<Transform>();
            foreach (GameObject root in EngineHost.Roots)
            {
                if (root.activeSelf && root != Singleton<UIManager>.Instance.UIRoot)
                {
                    queue.Enqueue(root.transform);
                }
            }
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if ((t.name == name || t.name.StartsWith(name + "_")) && Get<Collider>(t.gameObject) != null)
                {
                    return t.gameObject;
                }
                for (int i = 0; i < t.childCount; i++)
                {
                    if (t.GetChild(i).gameObject.activeSelf)
                    {
                        queue.Enqueue(t.GetChild(i));
                    }
                }
            }
            return null;
        }

        private string Send(string path, string message, object value)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                return Missing(path);
            }
            Collider collider = Get<Collider>(go);
            UIButton button = Get<UIButton>(go);
            if (collider != null && !collider.enabled || button != null && button.enabled && !button.isEnabled)
            {
                return "disabled: " + path;
            }
            WindowEventListener.Attach(go);
            if (value == null)
            {
                go.SendMessage(message);
            }
            else
            {
                go.SendMessage(message, value);
            }
            Track();
            return string.Empty;
        }

        private string DoInput(string arg)
        {
            int space = arg.IndexOf(' ');
            string path = space < 0 ? arg : arg.Substring(0, space);
            GameObject go = Find(path);
            if (go == null)
            {
                return Missing(path);
            }
            UIInput input = go.GetComponent<UIInput>();
            if (input == null)
            {
                return "no input: " + path;
            }
            input.value = space < 0 ? string.Empty : arg.Substring(space + 1);
            Track();
            return string.Empty;
        }

        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject wnd in Windows())
            {
                Print(sb, wnd.transform, 0);
            }
            // the models in the scene: the role shown in the main city, the units of a battle
            foreach (Unit u in Singleton<UnitManager>.Instance.UnitList)
            {
                sb.Append("Unit ").Append(u.UnitType.ToString().Substring(4)).Append(' ').Append(u.ResID);
                sb.Append(u.EquipWeapon != null ? " weapon " + u.EquipWeapon.Entity.ResID : string.Empty).Append('\n');
            }
            return sb.ToString().TrimEnd('\n');
        }

        private void Print(StringBuilder sb, Transform t, int depth)
        {
            GameObject go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            UILabel label = Get<UILabel>(go);
            if (label != null)
            {
                sb.Append(" \"").Append(label.text).Append('"');
            }
            UISprite sprite = Get<UISprite>(go);
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && sprite.spriteName != go.name)
            {
                sb.Append(" [").Append(sprite.spriteName).Append(']');
            }
            UIButton button = Get<UIButton>(go);
            if (button != null)
            {
                sb.Append(button.isEnabled ? " (button)" : " (button disabled)");
            }
            UIInput input = Get<UIInput>(go);
            if (input != null)
            {
                sb.Append(" <input \"").Append(input.value).Append("\">");
            }
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Print(sb, child, depth + 1);
                }
            }
        }

        // the component if the object has it (without making one on a placeholder)
        private static T Get<T>(GameObject go) where T : Component
        {
            T[] all = go.GetComponents<T>();
            return all.Length > 0 ? all[0] : null;
        }

        private static GameObject FindPath(GameObject root, string[] parts, int from, bool hidden)
        {
            Transform cur = root.transform;
            for (int i = from; i < parts.Length && cur != null; i++)
            {
                cur = FindDeep(cur, parts[i], hidden);
            }
            return cur != null && cur != root.transform ? cur.gameObject : null;
        }

        // name, or name[k] for the k-th (from 0) active object of that name, as when a window lists several items; with hidden, inactive ones too
        private static Transform FindDeep(Transform root, string name, bool hidden)
        {
            int skip = 0;
            int open = name.EndsWith("]") ? name.LastIndexOf('[') : -1;
            if (open > 0 && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out skip))
            {
                name = name.Substring(0, open);
            }
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                for (int i = 0; i < t.childCount; i++)
                {
                    Transform c = t.GetChild(i);
                    if (!c.gameObject.activeSelf && !hidden)
                    {
                        continue;
                    }
                    if (c.name == name && skip-- == 0)
                    {
                        return c;
                    }
                    queue.Enqueue(c);
                }
            }
            return null;
        }

        // stamps the windows that became active since the last look, so the newest come first
        private void Track()
        {
            HashSet<GameObject> now = new HashSet<GameObject>();
            Transform root = Singleton<UIManager>.Instance.UIRoot.transform;
            for (int i = 0; i < root.childCount; i++)
            {
                GameObject go = root.GetChild(i).gameObject;
                if (go.activeSelf && Get<Camera>(go) == null)
                {
                    now.Add(go);
                    if (!mActive.Contains(go))
                    {
                        mShownAt[go] = ++mShowCount;
                    }
                }
            }
            foreach (GameObject go in new List<GameObject>(mShownAt.Keys))
            {
                if (go == null)
                {
                    mShownAt.Remove(go);
                }
            }
            mActive = now;
        }
    }
}
