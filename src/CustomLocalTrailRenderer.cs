/*
 * Draws a short trail behind a moving point with a ten-vertex LineRenderer in local space. Each
 * Update shifts every stored vertex back one slot, drops the oldest and writes TopPosition into
 * slot 0, so the line traces the last ten positions. init should run after Awake, because Awake
 * creates the array that init fills.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class CustomLocalTrailRenderer : MonoBehaviour
{
    private LineRenderer lineRenderer;

    public Vector3 TopPosition
    {
        get;
        set;
    }

    // 頂点数は10で固定
    private const int VERTEX_NUM = 10;


    // 各頂点の座標
    private Vector3[] positions;

    /// <summary>
    /// Both colors are reapplied every Update, so a change made through setAlpha shows on the next
    /// frame.
    /// </summary>
    private Color topColor;
    private Color backColor;

    // アルファ値を任意で設定するメソッド　
    // 例:substance.setAlpha(0.5f);
    public void setAlpha(float alpha){
        topColor.a = alpha;
        backColor.a = alpha;
    }

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();

		// ワールド座標ではなく、ローカル座標を使うのが大事です！bug.7509
        lineRenderer.useWorldSpace = false;

        // 初期色, 最終的に通る地点の色は大切です！
        topColor = new Color(1, 1, 1, 0.8f);
        backColor = new Color(1, 1, 1, 0.8f);

        // 色を初期化します
        lineRenderer.SetColors(topColor, backColor);

        // 座標の配列を初期化します
        positions = new Vector3[VERTEX_NUM];

        // 頂点の数を初期化します
        lineRenderer.SetVertexCount(VERTEX_NUM);
    }

    // Use this for initialization
    private void Start()
    {

    }

    public void init(Vector3 initPosition)
    {
        this.TopPosition = initPosition;
        // Filling every slot with the start point keeps the line from stretching back to the local
        // origin, where all slots begin at zero.
        for (int i = 0; i < VERTEX_NUM; i++)
        {
            positions[i] = initPosition;
        }

        lineRenderer.SetPositions(positions);
    }

    // Update is called once per frame
    private void Update()
    {
        // Lineを更新。
        // いじるのは先端(0番目)だけでOKです。
        vartexUpdate(TopPosition);
        colorUpdate(topColor, backColor);
    }
    
    // Lineの頂点情報を更新する
    private void vartexUpdate(Vector3 _topPosition)
    {
        // 1個前の座標に置き換えるのを最後の座標までループ実行
        for (int i = VERTEX_NUM - 1; 0 < i; i--)
        {
            // Copying runs from the end downward so each slot reads its neighbour before that
            // neighbour is overwritten; for example [A,B,C,...] with new point T becomes
            // [T,A,B,...].
            positions[i] = positions[i - 1];
        }

        // 先端の位置を置き換える
        positions[0] = _topPosition;

        // ポイントを更新する
        lineRenderer.SetPositions(positions);
    }

    // Lineの色情報を更新する
    private void colorUpdate(Color _topColor, Color _backColor)
    {
        lineRenderer.SetColors(_topColor, _backColor);
    }
}
