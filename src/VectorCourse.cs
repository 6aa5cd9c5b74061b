/*
 * Turns a course object's child transforms into an ordered list of 3D waypoints and answers height
 * and slope queries along it. Container lazily builds a PointContainer from retrievePath, which
 * copies each child position into an [n,3] array as x, z, y. SlopeCalculator.Initialize swaps
 * those back into Vector3s. CalculateSlopeValue finds the nearest waypoint, steps back one if the
 * target lies behind it, then interpolates height along the segment to the next waypoint and
 * returns that segment's pitch. Moving the children has no effect until UpdateContainer rebuilds
 * the container.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コースの基礎クラス
/// </summary>
public class VectorCourse : MonoBehaviour
{
    [SerializeField]
    private bool drawNameLabel;
    [SerializeField, HideInInspector]
    private bool editorCoursePointListFoldout;
    private const string CONTROLL_POINT_TAG = "cp";

    public PointContainer Container
    {
        get
        {
            // Built on first access only, and later access reuses it.
            if( this.container == null )
            {
                this.container = new PointContainer( this.retrievePath() );
            }

            return this.container;
        }
    }
    private PointContainer container;

    public static int CalculateCoursePointCount( float[,] i_points )
    {
        // Counts whole waypoints from the total element count of an [n,3] array: with 4 points,
        // Length is 12, giving 12/3 = 4.
        return i_points.Length / 3;
    }

    public void UpdateContainer()
    {
        this.container = new PointContainer( this.retrievePath() );
    }

    /// <summary>
    /// Points follow the children's sibling order, which therefore sets the course direction. With
    /// no children, the result is an empty [0,3] array.
    /// </summary>
    private float[,] retrievePath()
    {
        int childCount = transform.childCount;
        float[,] points = new float[childCount, 3];
        if( childCount > 0 )
        {
            int i = 0;
            foreach( Transform child in transform )
            {
                points[i, 0] = child.transform.position.x;
                points[i, 1] = child.transform.position.z; // zが2D画面のy
                points[i, 2] = child.transform.position.y;
                ++i;
            }
        }
        return points;
    }

    public class PointContainer
    {
        public SlopeCalculator SlopeCalculator;

        public PointContainer( float[,] i_points )
        {
            this.Points = i_points;
            this.SlopeCalculator = new SlopeCalculator();
            this.SlopeCalculator.Initialize( i_points );
        }

        public float[,] Points
        {
            get; private set;
        }
    }

    public class SlopeCalculator
    {
        private List<Vector3> points;

        public SlopeCalculator() { }

        public void Initialize( float[,] i_points )
        {
            this.points = new List<Vector3>();

            int count = VectorCourse.CalculateCoursePointCount( i_points );
            for( int i = 0; i < count; ++i )
            {
                // Reorders the values to x, y, z: array column 2 holds the height and column 1 the
                // depth.
                this.points.Add( new Vector3( i_points[i, 0], i_points[i, 2], i_points[i, 1] ) );
            }
        }

        public void CalculateSlopeValue( out float o_y, out float o_pitchAngle, Vector3 i_targetPosition )
        {
            // Squared distances skip the square roots and still pick the same nearest point.
            List<float> distanceSqrList = new List<float>();
            foreach( Vector3 vect3 in this.points )
            {
                distanceSqrList.Add( ( vect3 - i_targetPosition ).sqrMagnitude );
            }

            int nearIndex = 0;
            {
                float nearestValue = distanceSqrList[0];
                for( int i = 1; i < distanceSqrList.Count; ++i )
                {
                    // Ties go to the later index, because only strictly larger distances are
                    // skipped.
                    if( nearestValue < distanceSqrList[i] ) { continue; }

                    nearestValue = distanceSqrList[i];
                    nearIndex = i;
                }

                // 最初の判定では後ろと比較して判定し、
                //nearestIndexよりnextIndexの座標が角度的に"後ろ"だった場合は
                //nearestIndexを一つ小さくして再度計算。
                if( !this.IsOverNearPoint( nearIndex, i_targetPosition ) )
                {
                    // Clamped at 0, so a target behind the first point keeps index 0 instead of
                    // wrapping to the end.
                    nearIndex = Mathf.Clamp( nearIndex - 1, 0, this.points.Count - 1 );
                }
            }

            int nextPointIndex = this.MakeNextPointIndex( nearIndex );
            Vector3 v1 = this.points[nearIndex];
            Vector3 v2 = this.points[nextPointIndex];

            // vectorV1再射影ポイント
            Vector3 vectorReproject = v1 + Vector3.Project( i_targetPosition - v1, v2 - v1 );

            // ベクトルＡ->射影ポイントの距離 / ベクトルＡ->Bの距離 = 0~1
            float vLenght = ( v2 - v1 ).magnitude;
            // Signed length of the projection along the segment. Dividing by the segment length
            // gives 0 at v1 and 1 at v2, e.g. a target projected halfway gives 0.5 and o_y is the
            // mean of the two heights.
            float reLenght = Vector3.Dot( vectorReproject - v1, v2 - v1 ) / vLenght;
            float lenghtRate = Mathf.Clamp01( reLenght / vLenght );
            o_y = Vector3.Lerp( v1, v2, lenghtRate ).y;
            // The segment's rise over its horizontal run, in degrees, e.g. a rise of 1 over a run of
            // 1 gives 45 degrees.
            o_pitchAngle = Mathf.Atan2( ( v2.y - v1.y ), new Vector2( v2.x - v1.x, v2.z - v1.z ).magnitude ) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Works in the horizontal plane. Returns false when the angle between the segment
        /// direction and the target direction, from Vector2ToDegree, is strictly between 90 and
        /// 270.
        /// </summary>
        bool IsOverNearPoint( int i_nearIndex, Vector3 i_target )
        {
            int nextIndex = this.MakeNextPointIndex( i_nearIndex );

            Vector3 nearPoint = this.points[i_nearIndex];
            Vector3 nextPoint = this.points[nextIndex];

            Vector2 nearVec = new Vector2( nextPoint.x - nearPoint.x, nextPoint.z - nearPoint.z );
            Vector2 targetVec = new Vector2( i_target.x - nearPoint.x, i_target.z - nearPoint.z );

            float angle = UtilityMathFunction.Vector2ToDegree( nearVec, targetVec, true );
            if( angle > 90 && angle < 270 )
            {
                return false;
            }

            return true;
        }

        int MakeNextPointIndex( int i_currentIndex )
        {
            // Wraps modulo Count - 1, not Count. With 5 points, index 3 gives 0 and index 4 gives
            // 1.
            return ( i_currentIndex + 1 ) % ( this.points.Count - 1 );
        }
    }
}
