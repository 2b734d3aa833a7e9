using System.Collections.Generic;
using UnityEngine;

namespace AFramework.UI
{
    /// <summary>
    /// Loads each menu view from Resources once, under one canvas that survives scene loads, and
    /// keeps a stack of shown menus per layer. Only the top menu of a layer is active.
    /// </summary>
    public static class CanvasManager
    {
        private static string sResourcePath;
        private static Transform sCanvas;
        private static Dictionary<string, BaseUIMenu> sMenus = new Dictionary<string, BaseUIMenu>();
        private static Dictionary<eUILayer, List<BaseUIMenu>> sLayers = new Dictionary<eUILayer, List<BaseUIMenu>>();

        /// <summary>
        /// Loads and preloads every listed menu, then pushes defaultMenu unless it is empty.
        /// </summary>
        public static void Init(string resourcePath, string defaultMenu, params string[] menus)
        {
            sResourcePath = resourcePath;
            GameObject canvas = new GameObject("Canvas");
            Object.DontDestroyOnLoad(canvas);
            sCanvas = canvas.transform;
            sMenus.Clear();
            sLayers.Clear();
            for (int i = 0; i < menus.Length; i++)
            {
                GetMenu(menus[i]);
            }
            if (!string.IsNullOrEmpty(defaultMenu))
            {
                Push(defaultMenu);
            }
        }

        /// <summary>
        /// Hides the current top menu and shows this one on top with Init(initParams). A menu
        /// already in the stack moves to the top.
        /// </summary>
        public static void Push(string id, params object[] initParams)
        {
            BaseUIMenu menu = GetMenu(id);
            List<BaseUIMenu> stack = GetStack(eUILayer.Menu);
            if (stack.Count > 0)
            {
                stack[stack.Count - 1].gameObject.SetActive(false);
            }
            stack.Remove(menu);
            stack.Add(menu);
            menu.gameObject.SetActive(true);
            menu.Init(initParams);
            EndLoadView();
        }

        /// <summary>
        /// Hides the menu and takes it off its stack; the menu below comes back with UpdateUI.
        /// </summary>
        internal static void Pop(BaseUIMenu menu)
        {
            List<BaseUIMenu> stack = GetStack(eUILayer.Menu);
            stack.Remove(menu);
            menu.gameObject.SetActive(false);
            if (stack.Count > 0)
            {
                BaseUIMenu top = stack[stack.Count - 1];
                top.gameObject.SetActive(true);
                top.UpdateUI();
            }
            EndLoadView();
        }

        public static void PopAllLayer(eUILayer layer)
        {
            List<BaseUIMenu> stack = GetStack(layer);
            for (int i = 0; i < stack.Count; i++)
            {
                stack[i].gameObject.SetActive(false);
            }
            stack.Clear();
        }

        /// <summary>
        /// Null when nothing is shown on the layer.
        /// </summary>
        public static BaseUIMenu GetTopMenu(eUILayer layer)
        {
            List<BaseUIMenu> stack = GetStack(layer);
            return stack.Count > 0 ? stack[stack.Count - 1] : null;
        }

        /// <summary>
        /// Runs UpdateUI on the top menu of every layer.
        /// </summary>
        public static void RefreshMenu()
        {
            foreach (var stack in sLayers.Values)
            {
                if (stack.Count > 0)
                {
                    stack[stack.Count - 1].UpdateUI();
                }
            }
        }

        /// <summary>
        /// The first request for an id instantiates its view (named after the id) under the canvas,
        /// runs Preload and hides it.
        /// </summary>
        private static BaseUIMenu GetMenu(string id)
        {
            BaseUIMenu menu;
            if (!sMenus.TryGetValue(id, out menu))
            {
                GameObject view = Object.Instantiate(Resources.Load<GameObject>(sResourcePath + id), sCanvas);
                view.name = id;
                menu = view.GetComponent<BaseUIMenu>();
                menu.Preload();
                view.SetActive(false);
                sMenus[id] = menu;
            }
            return menu;
        }

        private static List<BaseUIMenu> GetStack(eUILayer layer)
        {
            List<BaseUIMenu> stack;
            if (!sLayers.TryGetValue(layer, out stack))
            {
                stack = new List<BaseUIMenu>();
                sLayers[layer] = stack;
            }
            return stack;
        }

        /// <summary>
        /// Menu changes run behind the loading overlay (LoadUIView.StartLoadView); once the new
        /// menu is shown, an overlay still on screen fades out.
        /// </summary>
        private static void EndLoadView()
        {
            LoadUIView loadUIView = Object.FindObjectOfType<LoadUIView>();
            if (loadUIView != null)
            {
                loadUIView.EndLoadView();
            }
        }
    }
}
