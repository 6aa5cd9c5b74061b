/*
 * Instantiates UI prefabs by resource path through UtilityFunction.createPrefab under a given
 * parent, and for some of them configures the component on the new object before returning it. The
 * tab and scroll-view helpers tolerate a failed load or a missing component by skipping setup and
 * returning whatever was created, possibly null. CreateItemListDock instead dereferences the
 * created object directly. The remaining helpers only pass the path, parent and position through.
 */
using System;
using UnityEngine;

/// <summary>
/// UIを作る系の関数をまとめています
/// </summary>
public class UtilityUIFunction
{
    /// <summary>
    /// タブを作ります
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_position">位置</param>
    /// <param name="i_onPushTabButtonCallback">タブを押した時のコールバック</param>
    public static GameObject CreateUITab(GameObject i_parent, Vector3 i_position, Action<int, GameObject> i_onPushTabButtonCallback)
    {
        // The callback is attached with +=, so it is added alongside any handlers the prefab's
        // UITab already has. If the prefab or its UITab is missing, no callback is attached and
        // the caller gets the object or null back.
        GameObject go = UtilityFunction.createPrefab("prefabs/UI/UITab", i_parent, i_position);
        if (go != null)
        {
            var tab = go.GetComponent<UITab>();
            if (tab != null)
            {
                tab.OnPushTabButtonEvent += i_onPushTabButtonCallback;
            }
        }

        return go;
    }

    /// <summary>
    /// 水平方向にスクロールするタブを作ります
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_position">位置</param>
    /// <param name="i_onPushTabButtonCallback">タブを押した時のコールバック</param>
    public static GameObject CreateUIHorizontalScrollTab(GameObject i_parent, Vector3 i_position, Action<int, GameObject> i_onPushTabButtonCallback)
    {
        GameObject go = UtilityFunction.createPrefab("prefabs/UI/UIHorizontalScrollTab", i_parent, i_position);
        if (go != null)
        {
            // The horizontal scroll prefab is driven by the same UITab component, so its tab
            // presses reach the callback through the same event.
            var tab = go.GetComponent<UITab>();
            if (tab != null)
            {
                tab.OnPushTabButtonEvent += i_onPushTabButtonCallback;
            }
        }

        return go;
    }

    /// <summary>
    /// スクロールビューを作ります
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_top">スクロールエリアの上端（中央配置を０とした際のy値）</param>
    /// <param name="i_dragEffect">ドラッグ時のエフェクト</param>
    public static GameObject CreateUIScrollView(GameObject i_parent, float i_top, UIDraggablePanel.DragEffect i_dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring)
    {
        // Position is fixed at Vector3.zero, so the visible area is placed only through i_top;
        // without the dragEffect argument MomentumAndSpring is used.
        GameObject go = UtilityFunction.createPrefab("prefabs/UI/UIScrollView", i_parent, Vector3.zero);
        if (go != null)
        {
            var sc = go.GetComponent<UIScrollView>();
            if (sc != null)
            {
                sc.SetViewArea(i_top);
                sc.SetDragEffect(i_dragEffect);
            }
        }

        return go;
    }

    /// <summary>
    /// ページャーを作ります
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_position">位置</param>
    public static GameObject CreateUIPager(GameObject i_parent, Vector3 i_position)
    {
        return UtilityFunction.createPrefab("prefabs/UI/UIPager", i_parent, i_position);
    }

    /// <summary>
    /// テクスチャーの書かれたダイアログを作ります
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_position">位置</param>
    public static GameObject CreateTextuerDialogBox(GameObject i_parent, Vector3 i_position)
    {
        return UtilityFunction.createPrefab("prefabs/Layout/Common/TextureDialogBox", i_parent, i_position);
    }

    /// <summary>
    /// お知らせダイアログを作ります
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_position">位置</param>
    public static GameObject CreateNoticeDialogBox(GameObject i_parent, Vector3 i_position)
    {
        return UtilityFunction.createPrefab("prefabs/Layout/Common/NoticeDialogBox"
                                            , i_parent
                                            , i_position);
    }

    /// <summary>
    /// 殿堂入りをとったときに表示する
    /// </summary>
    /// <param name="i_parent">親オブジェクト</param>
    /// <param name="i_position">位置</param>
    public static GameObject CreateHonorDialogWindow(GameObject i_parent, Vector3 i_position)
    {
        return UtilityFunction.createPrefab("prefabs/Layout/Common/HonorDialogWindow"
                                            , i_parent
                                            , i_position);
    }

    /// <summary>
    /// アイテム出現リストスクロールを生成
    /// </summary>
    /// <param name="i_parent">親</param>
    /// <param name="i_depth">深度</param>
    /// <returns>アイテム出現リストコントローラーコンポーネント</returns>
    public static ItemListDock CreateItemListDock(GameObject i_parent, float i_depth)
    {
        // Requires createPrefab to succeed, because go is dereferenced without the null check the
        // other helpers make. x and y are then zeroed and i_depth becomes the local z.
        var go = UtilityFunction.createPrefab("prefabs/UI/ItemListDock"
                                        , i_parent
                                        , Vector3.zero);
        go.transform.SetPositionX(0f);
        go.transform.SetPositionY(0f);
        go.transform.SetLocalPositionZ(i_depth);

        // Returns null if the prefab carries no ItemListDock component.
        return go.GetComponent<ItemListDock>();
    }
}
