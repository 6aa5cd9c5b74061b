/*
 * Builds the path a race runs on from course data already placed in the Unity scene.
 * retrieveCourse first calls dynamicRetrieval, which finds whichever course model is loaded and
 * records it in courseModel. It then picks, by track id, terrain, layout type and race length, a
 * main point array, an optional extension array, the entry indices and a gate spread distance.
 * Finally it destroys the VectorCourse children of that model and calls getInitialRotation, which
 * turns the first segment of the chosen path into a starting heading. Point arrays are float[n,2]
 * grids of x and y pairs, and all results are exposed through public properties.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Holds the outcome of the most recent retrieveCourse call. Fields are not cleared between calls,
/// so a value that a branch does not assign keeps whatever an earlier call left (null or 0 on a
/// fresh component).
/// </summary>
public class RaceCourses : MonoBehaviour {

	/// <summary>
	/// Scene name string returned by dynamicRetrieval, or "error" when no known course model is
	/// active.
	/// </summary>
	private string _track;
	/// <summary>
	/// Main path, one row per point: column 0 is x and column 1 is y, as getInitialRotation reads
	/// it.
	/// </summary>
	private float[,] _course;
	/// <summary>
	/// Optional extra path in the same row layout. When it is non-null, its first two rows decide
	/// the starting heading instead of the main path.
	/// </summary>
	private float[,] _courseExtension;
	/// <summary>
	/// Row of _course that getInitialRotation reads together with the next row when there is no
	/// extension, so it must be below the row count minus one.
	/// </summary>
	private uint _courseEntryIndex;
	/// <summary>
	/// Assigned only in cases where several race lengths share one extension array, so the lengths
	/// are told apart by this value alone.
	/// </summary>
	private uint _tailEntryIndex;
	/// <summary>
	/// Heading in degrees produced by getInitialRotation, stored with its sign flipped.
	/// </summary>
	private float _initialDirection;
	/// <summary>
	/// Starts as the result of getInverseFlag for the track id; a branch of retrieveCourse may
	/// override it.
	/// </summary>
	private bool _inverse;
	/// <summary>
	/// Starts at 800 on every retrieveCourse call and is replaced by the value of the branch that
	/// matches.
	/// </summary>
	private int _spreadDistance;
	/// <summary>
	/// Scene object found by dynamicRetrieval; retrieveCourse destroys its VectorCourse children
	/// once the point arrays have been read.
	/// </summary>
	private GameObject _courseModel;
	/// <summary>
	/// Terrain code as passed to retrieveCourse; the branches treat 0 as grass and 1 as dirt.
	/// </summary>
	private int _terrain;
	private int _courseLength = 1000;	// The length of the race (meters)

	public RaceCourses() {}

	// Retrieves coordinate array data for a given race course
	// @param {int} track_id - The ID of the track
	// @param {int} terrain - Terrain ID (Grass, dirt etc etc)
	// @param {int} meters - Length in meters of the race
	// @param {int} type - Course layout (0 inner, 1 outer)
	public void retrieveCourse(int track_id, int terrain, int meters, int type = 0) {

		// Runs first because it also sets courseModel, and the cleanup step at the end of this
		// method depends on that value.
		track = dynamicRetrieval();
		// The parameter has the same name as the property, so this. is needed here; every other
		// unqualified terrain in this method means the parameter.
		this.terrain = terrain;
		// Tokyo (id 4) overrides this flag to false inside its branch.
		inverse = getInverseFlag(track_id);
		// The spread for a course whose branch below sets none.
		spreadDistance = 800;

        // Most branches follow one pattern: find a named scene object, take its VectorCourse
        // container points as course, then switch on meters to set courseEntryIndex and sometimes
        // courseExtension or tailEntryIndex. A length that is not listed falls through to default
        // and leaves those values as an earlier call set them.
        if (track_id == 4) {
			// getInverseFlag returns true for id 4, so this line is what makes Tokyo non-inverse.
			inverse = false;
			if (terrain == 0) {
				// GameObject.Find returns only active objects. If the named object is missing or
				// inactive, it returns null and the chained GetComponent call throws a
				// NullReferenceException.
				course = GameObject.Find ("tokyoGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 525;
				switch (meters) {
				case 1400:
					// With no extension, the heading comes from rows 44 and 45 of the main path.
					// The 1600 case below uses an extension, whose first rows take precedence.
					courseEntryIndex = 44; break;
				case 1600:
					courseEntryIndex = 43;
					courseExtension = GameObject.Find ("tokyoGrass1600").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1800:
					courseEntryIndex = 33;
					courseExtension = GameObject.Find ("tokyoGrass1800").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2000:
					courseEntryIndex = 41;
					courseExtension = GameObject.Find ("tokyoGrass2000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2300:
					// From 2300 to 2600 the entry row drops by one per extra 100 m: 104, 103, 102,
					// 101. Only 2600 adds an extension.
					courseEntryIndex = 104; break;
				case 2400:
					courseEntryIndex = 103; break;
				case 2500:
					courseEntryIndex = 102; break;
				case 2600:
					courseEntryIndex = 101;
					courseExtension = GameObject.Find ("tokyoGrass2600").GetComponent<VectorCourse>().Container.Points;
					break;
				case 3400:
					courseEntryIndex = 45; break;
				default: break; }
			} else if (terrain == 1) {
				// Dirt layout of the same track, with its own main array and a spread of 500
				// instead of the grass value of 525.
				course = GameObject.Find ("tokyoDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 500;
				switch (meters) {
				case 1200:
					courseEntryIndex = 3; break;
				case 1300:
					courseEntryIndex = 2; break;
				case 1400:
					// Row 119 sits far from the neighbouring lengths (3 and 2), so the heading for
					// 1400 comes from a different part of the main array.
					courseEntryIndex = 119; break;
				case 1600:
					courseEntryIndex = 0;
					courseExtension = GameObject.Find ("tokyoDirt1600").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2100:
					courseEntryIndex = 64; break;
				case 2400:
					courseEntryIndex = 61;
					courseExtension = GameObject.Find ("tokyoDirt2400").GetComponent<VectorCourse>().Container.Points;
					break;
				default: break; }
			}
		}
		else if (track_id == 1)  {		// Hakodate
			if (terrain == 0) {
				course = GameObject.Find ("hakodateGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 260;
				switch (meters) {
				case 1000:
					courseEntryIndex = 1;
					break;
				case 1200:
					courseEntryIndex = 2;
					courseExtension = GameObject.Find ("hakodateGrass1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1700:
					// 1700 and 2000 both enter at row 83. Only 2000 adds an extension, so only its
					// heading comes from the extension rather than from rows 83 and 84.
					courseEntryIndex = 83;
					break;
				case 1800:
					courseEntryIndex = 82;
					break;
				case 2000:
					courseEntryIndex = 83;
					courseExtension = GameObject.Find ("hakodateGrass2000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2600:
					courseEntryIndex = 2;
					break;
				default: break; 
				}
			} else if (terrain == 1) {
				course = GameObject.Find ("hakodateDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 260;
				switch (meters) {
				case 1000:
					courseEntryIndex = 137; break;
				case 1700:
					courseEntryIndex = 68; break;
				case 2400:
					courseEntryIndex = 1; break;
				default: break; 
				}
			}
		} else if (track_id == 3) {		// Niigata
			if (terrain == 0) {
				course = GameObject.Find ("niigataGrassMain").GetComponent<VectorCourse>().Container.Points;

				// For terrain 0, type chooses between two layouts that share one main array. A
				// type other than 0 or 1 sets course but keeps the default spread of 800.
				if (type == 0) { // Inner grass track
					spreadDistance = 360;
					switch (meters) {
					case 1000:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass1000str").GetComponent<VectorCourse>().Container.Points;
						break;
					case 1200:
						courseEntryIndex = 117; break;
					case 1400:
						courseEntryIndex = 1;
						courseExtension = GameObject.Find ("niigataGrass1400in").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2000:
						courseEntryIndex = 57; break;
					case 2200:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass2200in").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2400:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass2400in").GetComponent<VectorCourse>().Container.Points;
						break;
					default: break;
					}
				} else if (type == 1) {
					spreadDistance = 660;
					switch (meters) {
					// All outer lengths up to 2000 reuse niigataGrass2000out and differ only in
					// tailEntryIndex: 1400 uses 3, 1600 uses 2 and 1800 uses 1.
					case 1400:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass2000out").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 3;
						break;
					case 1600:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass2000out").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 2;
						break;
					case 1800:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass2000out").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 1;
						break;
					// This case does not assign tailEntryIndex, so it keeps the value from any
					// earlier call.
					case 2000:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass2000out").GetComponent<VectorCourse>().Container.Points;
						break;
					// 3000 and 3200 share niigataGrass3200out; 3000 sets tailEntryIndex to 1,
					// while 3200 leaves it untouched.
					case 3000:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass3200out").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 1;
						break;
					case 3200:
						courseEntryIndex = 66;
						courseExtension = GameObject.Find ("niigataGrass3200out").GetComponent<VectorCourse>().Container.Points;
						break;
					default: break;
					}
				}
			} else if (terrain == 1) {
				course = GameObject.Find ("niigataDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 350;
				switch (meters) {
				case 1000:
					courseEntryIndex = 131; break;
				case 1200:
					courseEntryIndex = 0;
					courseExtension = GameObject.Find ("niigataDirt1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1700:
					courseEntryIndex = 65; break;
				case 1800:
					courseEntryIndex = 64; break;
				case 2500:
					courseEntryIndex = 132; break;
				default: break; 
				}
			}
		} else if (track_id == 5) {		// Nakayama
			if (terrain == 0) {
				// Unlike Niigata, each type here loads its own main array: nakayamaGrassMain for 0
				// and nakayamaGrassMainOut below for 1.
				if (type == 0) {
					course = GameObject.Find ("nakayamaGrassMain").GetComponent<VectorCourse>().Container.Points;
					spreadDistance = 310;
					switch (meters) {
					case 1000:
						courseEntryIndex = 2;
						break;
					case 1400:
						courseEntryIndex = 137;
						courseExtension = GameObject.Find ("nakayamaGrass1400in").GetComponent<VectorCourse>().Container.Points;
						break;
					case 1800:
						courseEntryIndex = 83;
						break;
					case 2000:
						courseEntryIndex = 83;
						courseExtension = GameObject.Find ("nakayamaGrass2000in").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2500:
						courseEntryIndex = 29;
						courseExtension = GameObject.Find ("nakayamaGrass2500").GetComponent<VectorCourse>().Container.Points;
						break;
					case 3200:
						// 2500 and 3200 both enter at row 29 but attach different extensions.
						courseEntryIndex = 29;
						courseExtension = GameObject.Find ("nakayamaGrass3200outin").GetComponent<VectorCourse>().Container.Points;
						break;
					case 3600:
						courseEntryIndex = 81; break;
					default: break;
					}
				} else if (type == 1) {
					course = GameObject.Find ("nakayamaGrassMainOut").GetComponent<VectorCourse>().Container.Points;
					spreadDistance = 310;
					switch (meters) {
					case 1200:
						courseEntryIndex = 42; break;
					case 1600:
						courseEntryIndex = 4;
						courseExtension = GameObject.Find ("nakayamaGrass1600out").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2200:
						courseEntryIndex = 156;
						courseExtension = GameObject.Find ("nakayamaGrass2200out").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2600:
						courseEntryIndex = 91; break;
					case 4000:
						courseEntryIndex = 151; break;
					default: break; 
					}
				}
			} else if (terrain == 1) {
				// No spreadDistance is set in this branch, so Nakayama dirt races use the default
				// of 800.
				course = GameObject.Find ("nakayamaDirtMain").GetComponent<VectorCourse>().Container.Points;
				switch (meters) {
				case 1000:
					courseEntryIndex = 0; break;
				case 1200:
					courseEntryIndex = 138;
					courseExtension = GameObject.Find ("nakayamaDirt1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1700:
					courseEntryIndex = 72; break;
				case 1800:
					courseEntryIndex = 57; break;
				case 2400:
					courseEntryIndex = 1; break;
				case 2500:
					courseEntryIndex = 130; break;
				default: break; 
				}
			} 
		} else if (track_id == 8) {		// Hanshin
			if (terrain == 0) {
				// As with Nakayama, each layout type loads its own main array and has its own
				// spread: 360 here and 470 for type 1.
				if (type == 0) {
					course = GameObject.Find ("hanshinGrassMain").GetComponent<VectorCourse>().Container.Points;
					spreadDistance = 360;
					switch (meters) {
					case 1200:
						courseEntryIndex = 58; break;
					case 1400:
						courseEntryIndex = 57;
						courseExtension = GameObject.Find ("hanshinGrass1400in").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2000:
						courseEntryIndex = 151; break;
					case 2200:
						courseEntryIndex = 0;
						courseExtension = GameObject.Find ("hanshinGrass2200in").GetComponent<VectorCourse>().Container.Points;
						break;
					case 3000:
						courseEntryIndex = 57; break;
					case 3200:
						// 3000 and 3200 enter at different rows (57 and 152), and only 3200 uses
						// an extension.
						courseEntryIndex = 152;
						courseExtension = GameObject.Find ("hanshinGrass3200outin").GetComponent<VectorCourse>().Container.Points;
						break;
					default: break;
					}
				} else if (type == 1) {
					course = GameObject.Find ("hanshinGrassMainOut").GetComponent<VectorCourse>().Container.Points;
					spreadDistance = 470;
					switch (meters) {
					case 1400:
						courseEntryIndex = 59; break;
					case 1600:
						courseEntryIndex = 58; break;
					case 1800:
						courseEntryIndex = 55;
						courseExtension = GameObject.Find ("hanshinGrass1800out").GetComponent<VectorCourse>().Container.Points;
						break;
					case 2400:
						courseEntryIndex = 159; break;
					case 2600:
						courseEntryIndex = 0;
						courseExtension = GameObject.Find ("hanshinGrass2600out").GetComponent<VectorCourse>().Container.Points;
						break;
					default: break; }
				}
			} else if (terrain == 1) {
				course = GameObject.Find ("hanshinDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 350;
				switch (meters) {
				case 1200:
					courseEntryIndex = 55; break;
				case 1400:
					courseEntryIndex = 55;
					courseExtension = GameObject.Find ("hanshinDirt1400").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1800:
					courseEntryIndex = 149; break;
				case 2000:
					courseEntryIndex = 0;
					courseExtension = GameObject.Find ("hanshinDirt2000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2600:
					courseEntryIndex = 57; break;
				default: break;
				}
			} 
		} else if (track_id == 7) {
			// Kyoto
			if (terrain == 0) {
				if (type == 0) {
					// The spread is assigned before the course lookup here. The order has no
					// effect, since the two assignments are independent.
					spreadDistance = 330;
					course = GameObject.Find ("kyotoGrassMain").GetComponent<VectorCourse>().Container.Points;
					switch (meters) {
					case 1100:
						courseEntryIndex = 104; break;
					case 1200:
						courseEntryIndex = 103; break;
					// 1400 and 1600 share kyotoGrass1600in and differ only in tailEntryIndex (1
					// and 0).
					case 1400:
						courseEntryIndex = 102;
						courseExtension = GameObject.Find ("kyotoGrass1600in").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 1;
						break;
					case 1600:
						courseEntryIndex = 102;
						courseExtension = GameObject.Find ("kyotoGrass1600in").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 2000:
						courseEntryIndex = 244; break;
					default: break;
					}
				} else if (type == 1) {
					course = GameObject.Find ("kyotoGrassMainOut").GetComponent<VectorCourse>().Container.Points;
					spreadDistance = 400;
					switch (meters) {
					// 1400, 1600 and 1800 all enter at row 108. 1400 has no extension, while 1600
					// and 1800 share kyotoGrass1800out with tailEntryIndex 1 and 0.
					case 1400:
						courseEntryIndex = 108; break;
					case 1600:
						courseEntryIndex = 108;
						courseExtension = GameObject.Find ("kyotoGrass1800out").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 1;
						break;
					case 1800:
						courseEntryIndex = 108;
						courseExtension = GameObject.Find ("kyotoGrass1800out").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 2000:
						courseEntryIndex = 6;
						break;
					case 2200:
						courseEntryIndex = 4;
						break;
					case 2400:
						courseEntryIndex = 0;
						courseExtension = GameObject.Find ("kyotoGrass2400out").GetComponent<VectorCourse>().Container.Points;
						break;
					case 3000:
						courseEntryIndex = 112; break;
					case 3200:
						courseEntryIndex = 110; break;
					default: break; 
					}
				}
			} else if (terrain == 1) {
				// Dirt lengths 1200 and 1400 both enter at row 79; 1400 adds an extension.
				course = GameObject.Find ("kyotoDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 330;
				switch (meters) {
				case 1000:
					courseEntryIndex = 81; break;
				case 1100:
					courseEntryIndex = 80; break;
				case 1200:
					courseEntryIndex = 79; break;
				case 1400:
					courseEntryIndex = 79; 
					courseExtension = GameObject.Find ("kyotoDirt1400").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1800:
					courseEntryIndex = 200; break;
				case 1900:
					courseEntryIndex = 199; break;
				case 2600:
					courseEntryIndex = 81; break;
				default: break; 
				}
			}
		} else if (track_id == 0) {
			// Sapporo
			if (terrain == 0) {
				// 1800 and 2000 both enter at row 100, and only 2000 attaches an extension.
				course = GameObject.Find ("sapporoGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 270;
				switch (meters) {
				case 1000:
					courseEntryIndex = 0; break;
				case 1200:
					courseEntryIndex = 2; 
					courseExtension = GameObject.Find ("sapporoGrass1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1500:
					courseEntryIndex = 160; 
					courseExtension = GameObject.Find ("sapporoGrass1500").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1800:
					courseEntryIndex = 100; break;
				case 2000:
					courseEntryIndex = 100; 
					courseExtension = GameObject.Find ("sapporoGrass2000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2600:
					courseEntryIndex = 1; break;
				default: break; 
				}
			} else if (terrain == 1) {
				// Three dirt lengths only; none of them uses an extension.
				course = GameObject.Find ("sapporoDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 260;
				switch (meters) {
				case 1000:
					courseEntryIndex = 0; break;
				case 1700:
					courseEntryIndex = 99; break;
				case 2400:
					courseEntryIndex = 2; break;
				default: break; 
				}
			}
		} else if (track_id == 6) {
			// Chukyo
			if (terrain == 0) {
				// 2000 and 2200 share entry row 85, and only 2200 adds an extension.
				course = GameObject.Find ("chukyoGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 310;
				switch (meters) {
				case 1200:
					courseEntryIndex = 165; break;
				case 1300:
					courseEntryIndex = 163; break;
				case 1400:
					courseEntryIndex = 160; 
					courseExtension = GameObject.Find ("chukyoGrass1400").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1600:
					courseEntryIndex = 140;
					courseExtension = GameObject.Find ("chukyoGrass1600").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2000:
					courseEntryIndex = 85; break;
				case 2200:
					courseEntryIndex = 85;
					courseExtension = GameObject.Find ("chukyoGrass2200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 3000:
					courseEntryIndex = 164; break;
				default: break; 
				}
			} else if (terrain == 1) {
				// Grass and dirt here both use a spread of 310.
				course = GameObject.Find ("chukyoDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 310;
				switch (meters) {
				case 1200:
					courseEntryIndex = 137; break;
				case 1400:
					courseEntryIndex = 1;
					courseExtension = GameObject.Find ("chukyoDirt1400").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1800:
					courseEntryIndex = 72; break;
				case 1900:
					courseEntryIndex = 71; break;
				case 2500:
					courseEntryIndex = 139; break;
				default: break; 
				}
			}
		} else if (track_id == 2) {
			// Fukushima
			if (terrain == 0) {
				// 1000 and 1200 both enter at row 0, and 1800 and 2000 both enter at row 82. In
				// each pair only the longer race adds an extension.
				course = GameObject.Find ("fukushimaGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 300;
				switch (meters) {
				case 1000:
					courseEntryIndex = 0; break;
				case 1200:
					courseEntryIndex = 0; 
					courseExtension = GameObject.Find ("fukushimaGrass1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1700:
					courseEntryIndex = 83; break;
				case 1800:
					courseEntryIndex = 82; break;
				case 2000:
					courseEntryIndex = 82; 
					courseExtension = GameObject.Find ("fukushimaGrass2000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2600:
					courseEntryIndex = 1; break;
				default: break; 
				}
			} else if (terrain == 1) {
				// Dirt 1000 and 1150 both enter at row 0; 1150 takes its heading from
				// fukushimaDirt1150.
				course = GameObject.Find ("fukushimaDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 300;
				switch (meters) {
				case 1000:
					courseEntryIndex = 0; break;
				case 1150:
					courseEntryIndex = 0;
					courseExtension = GameObject.Find ("fukushimaDirt1150").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1700:
					courseEntryIndex = 72; break;
				case 2400:
					courseEntryIndex = 1; break;
				default: break; 
				}
			}
		} else if (track_id == 9) {
			// Kokura
			if (terrain == 0) {
				// Same shape as the neighbouring grass tables: the longer race of each
				// shared-entry pair brings its own extension.
				course = GameObject.Find ("kokuraGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 290;
				switch (meters) {
				case 1000:
					courseEntryIndex = 2; break;
				case 1200:
					courseEntryIndex = 1; 
					courseExtension = GameObject.Find ("kokuraGrass1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1700:
					courseEntryIndex = 84; break;
				case 1800:
					courseEntryIndex = 83; break;
				case 2000:
					courseEntryIndex = 80; 
					courseExtension = GameObject.Find ("kokuraGrass2000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2600:
					courseEntryIndex = 3; break;
				default: break; 
				}
			} else if (terrain == 1) {
				course = GameObject.Find ("kokuraDirtMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 290;
				switch (meters) {
				case 1000:
					courseEntryIndex = 140; break;
				case 1700:
					courseEntryIndex = 72; break;
				case 2400:
					courseEntryIndex = 0; break;
				default: break; 
				}
			}
		} else if (track_id == 11) {
			// Meydan
			if (terrain == 0) {
				// Only two grass lengths are mapped here, and both use extensions.
				course = GameObject.Find ("meydanGrassMain").GetComponent<VectorCourse>().Container.Points;
				spreadDistance = 450;
				switch (meters) {
				case 1800:
					courseEntryIndex = 78;
					courseExtension = GameObject.Find ("meydanGrass1800m").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2410:
					courseEntryIndex = 4;
					courseExtension = GameObject.Find ("meydanGrass2410m").GetComponent<VectorCourse>().Container.Points;
					break;
				default: break; }
			} else if (terrain == 1) {
				
				if (this.terrain == 2 || this.terrain == 1) {
					course = GameObject.Find ("meydanDirtMain").GetComponent<VectorCourse> ().Container.Points;
					spreadDistance = 400;
				}
			}
		} else if (track_id == 12) {
            // Longchamp
            course = GameObject.Find ("longChampGrassMain").GetComponent<VectorCourse>().Container.Points;
			// No meters switch here, so courseEntryIndex, courseExtension and tailEntryIndex keep
			// their previous values for any length.
			spreadDistance = 533;
		} else if (track_id == 14 || track_id == 15) {
            // Oi
            course = GameObject.Find ("oiDirtMain").GetComponent<VectorCourse>().Container.Points;
			// Ids 14 and 15 share one main array. No spread is set, so the default of 800 applies.
			switch (meters) {
			case 1200:
				courseEntryIndex = 45; break;
			case 1400:
				courseEntryIndex = 34;
				courseExtension = GameObject.Find ("oiDirt1400").GetComponent<VectorCourse>().Container.Points;
				break;
			case 1500:
				courseEntryIndex = 1; break;
			case 1800:
				courseEntryIndex = 91; break;
			case 2000:
				courseEntryIndex = 88; break;
			default: break; 
			}
		} else if (track_id == 18) {
            // Morioka
            course = GameObject.Find("moriokaDirtMain").GetComponent<VectorCourse>().Container.Points;
			// 1200 and 1600 share moriokaDirt1600 and differ only in tailEntryIndex: 4 for 1200
			// and 0 for 1600.
			switch (meters) {
			case 1200:
				courseEntryIndex = 1;
				courseExtension = GameObject.Find ("moriokaDirt1600").GetComponent<VectorCourse>().Container.Points;
				tailEntryIndex = 4;
				break;
			case 1600:
				courseEntryIndex = 1;
				courseExtension = GameObject.Find ("moriokaDirt1600").GetComponent<VectorCourse>().Container.Points;
				tailEntryIndex = 0;
				break;
			case 1800:
				courseEntryIndex = 54; break;
			case 2000:
				courseEntryIndex = 54; 
				courseExtension = GameObject.Find ("moriokaDirt2000").GetComponent<VectorCourse>().Container.Points;
				break;
			default: break; 
			}
		} else if (track_id == 16 || track_id == 17) {
            // Kawasaki
            course = GameObject.Find ("kawasakiDirtMain").GetComponent<VectorCourse>().Container.Points;
			// Ids 16 and 17 share this table; only 1600 adds an extension.
			switch (meters) {
			case 1600:
				courseEntryIndex = 36; 
				courseExtension = GameObject.Find ("kawasakiDirt1600").GetComponent<VectorCourse>().Container.Points;
				break;
			case 2100:
				courseEntryIndex = 80; break;
			default: break; 
			}
		} else if (track_id == 19) {
            // Urawa
            course = GameObject.Find ("urawaDirtMain").GetComponent<VectorCourse>().Container.Points;
			// Two lengths on the main array only, with no extension.
			switch (meters) {
			case 1400:
				courseEntryIndex = 39; break;
			case 2000:
				courseEntryIndex = 87; break;
			default: break; 
			}
		} else if (track_id == 13) {
            // Funabashi
            course = GameObject.Find ("funabashiDirtMain").GetComponent<VectorCourse>().Container.Points;
			// 1800 enters one row before 1600 (34 against 35) and also attaches an extension.
			switch (meters) {
			case 1600:
				courseEntryIndex = 35; break;
			case 1800:
				courseEntryIndex = 34;
				courseExtension = GameObject.Find ("funabashiDirt1800").GetComponent<VectorCourse>().Container.Points;
				break;
			case 2400:
				courseEntryIndex = 65; break;
			default: break; 
			}
		} else if (track_id == 20 || track_id == 23) {
            // Seoul
            terrain = 1;
			// Both layout types load the same seoulDirtMain array; type only decides which set of
			// lengths is recognised.
			if (type == 1) {
				course = GameObject.Find ("seoulDirtMain").GetComponent<VectorCourse>().Container.Points;
				switch (meters) {
				case 1000:
					courseEntryIndex = 26; 
					courseExtension = GameObject.Find ("seoulDirt1000").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1200:
					courseEntryIndex = 65; break;
				case 1400:
					courseEntryIndex = 65; 
					courseExtension = GameObject.Find ("seoulDirt1400").GetComponent<VectorCourse>().Container.Points;
					break;
				case 2300:
					courseEntryIndex = 34;
					courseExtension = GameObject.Find ("seoulDirt2300").GetComponent<VectorCourse>().Container.Points;
					break;
				default: break; }
			} else if (type == 0) {
				course = GameObject.Find ("seoulDirtMain").GetComponent<VectorCourse>().Container.Points;
				switch (meters) {
				// 1700, 1800 and 1900 share seoulDirt1900 with tailEntryIndex 2, 1 and 0, one step
				// per 100 m.
				case 1700:
					courseEntryIndex = 35;
					courseExtension = GameObject.Find ("seoulDirt1900").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 2;
					break;
				case 1800:
					courseEntryIndex = 35;
					courseExtension = GameObject.Find ("seoulDirt1900").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 1;
					break;
				case 1900:
					courseEntryIndex = 35;
					courseExtension = GameObject.Find ("seoulDirt1900").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				default: break;
				}
			}
		} else if (track_id == 22 || track_id == 25) {
            // Jeju
            course = GameObject.Find ("jejuGrassMain").GetComponent<VectorCourse>().Container.Points;
			// 200 and 400 both enter at row 66, and 1000 and 1200 both enter at row 34. In each
			// pair the longer race adds an extension.
			switch (meters) {
			case 200:
				courseEntryIndex = 66; break;
			case 400:
				courseEntryIndex = 66;
				courseExtension = GameObject.Find ("jejuGrass400").GetComponent<VectorCourse>().Container.Points;
				break;
			case 600:
				courseEntryIndex = 44; break;
			case 800:
				courseEntryIndex = 37; break;
			case 1000:
				courseEntryIndex = 34; break;
			case 1200:
				courseEntryIndex = 34; 
				courseExtension = GameObject.Find ("jejuGrass1200").GetComponent<VectorCourse>().Container.Points;
				break;
			case 1400:
				courseEntryIndex = 9; break;
			default: break; }
		} else if (track_id == 21 || track_id == 24) {
            // Pusan
            course = GameObject.Find ("pusanGrassMain").GetComponent<VectorCourse>().Container.Points;
			// 1500 reuses pusanGrass1600 with tailEntryIndex 1. The 1600 case does not set
			// tailEntryIndex, so it keeps any earlier value. 1900 and 2000 share pusanGrass2000
			// with 1 and 0.
			switch (meters) {
			case 1000:
				courseEntryIndex = 44;
				courseExtension = GameObject.Find ("pusanGrass1000").GetComponent<VectorCourse>().Container.Points;
				break;
			case 1200:
				courseEntryIndex = 37; break;
			case 1300:
				courseEntryIndex = 36; break;
			case 1400:
				courseEntryIndex = 35; break;
			case 1500:
				courseEntryIndex = 35; 
				courseExtension = GameObject.Find ("pusanGrass1600").GetComponent<VectorCourse>().Container.Points;
				tailEntryIndex = 1;
				break;
			case 1600:
				courseEntryIndex = 35;
				courseExtension = GameObject.Find ("pusanGrass1600").GetComponent<VectorCourse>().Container.Points;
				break;
			case 1800:
				courseEntryIndex = 66;
				courseExtension = GameObject.Find ("pusanGrass1800").GetComponent<VectorCourse>().Container.Points;
				break;
			case 1900:
				courseEntryIndex = 38;
				courseExtension = GameObject.Find ("pusanGrass2000").GetComponent<VectorCourse>().Container.Points;
				tailEntryIndex = 1;
				break;
			case 2000:
				courseEntryIndex = 38;
				courseExtension = GameObject.Find ("pusanGrass2000").GetComponent<VectorCourse>().Container.Points;
				tailEntryIndex = 0;
				break;
			default: break; }
		} else if (track_id == 26) {
            // Santa Anita
            if (terrain == 0) {
				// One race length per terrain is mapped for this track, and both set
				// tailEntryIndex to 0 explicitly.
				course = GameObject.Find ("santaanitaGrassMain").GetComponent<VectorCourse>().Container.Points;
				switch (meters) {
				case 2414:
					courseEntryIndex = 65;
					courseExtension = GameObject.Find ("santaanitaGrass2400").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				default: break;
				}
			}
			else if (terrain == 1) {
				course = GameObject.Find ("santaanitaDirtMain").GetComponent<VectorCourse>().Container.Points;
				switch (meters) {
				case 2011:
					courseEntryIndex = 87;
					courseExtension = GameObject.Find ("santaanitaDirt2011").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				default: break;
				}
			}
		
		} else if (track_id == 27) {
            // Shatin
            if (terrain == 0) {
				// Each length has its own extension and resets tailEntryIndex to 0. Terrain 1
				// assigns nothing, so course keeps its previous array.
				course = GameObject.Find ("shatinGrassMain").GetComponent<VectorCourse>().Container.Points;
				switch (meters) {
				case 1200:
					courseEntryIndex = 59; 
					courseExtension = GameObject.Find ("shatinGrass1200").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				case 1600:
					courseEntryIndex = 57; 
					courseExtension = GameObject.Find ("shatinGrass1600").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				case 2000:
					courseEntryIndex = 6; 
					courseExtension = GameObject.Find ("shatinGrass2000").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				case 2400:
					courseEntryIndex = 0; 
					courseExtension = GameObject.Find ("shatinGrass2400").GetComponent<VectorCourse>().Container.Points;
					tailEntryIndex = 0;
					break;
				default: break;
				}
			}
			else if (terrain == 1) {
				// Mock dirt
			}
		} else if (track_id == 28) {
			// Assigned before the terrain check, so this spread applies even when terrain is not 0
			// and no course is loaded.
			spreadDistance = 503;
			// Ascot
			if (terrain == 0) {
				// The type 1 and type 0 tables below are identical: every length except 2414
				// enters at row 0 of ascotGrass4000 with tailEntryIndex 0.
				if (type == 1) {
					course = GameObject.Find ("ascotGrassMain").GetComponent<VectorCourse>().Container.Points;
					switch (meters) {
					case 1000:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1100:
						courseEntryIndex = 0;
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1200:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1300:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1400:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1600:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 2000:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					// The only Ascot length with its own extension, entering the main array at row
					// 32.
					case 2414:
						courseEntryIndex = 32;
						courseExtension = GameObject.Find ("ascotGrass2414").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 3200:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 4000:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					default: break;
					}
				} else if (type == 0) {
					course = GameObject.Find ("ascotGrassMain").GetComponent<VectorCourse>().Container.Points;
					switch (meters) {
					case 1000:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1100:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1200:
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1300:
						courseEntryIndex = 0;
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1400:
						courseEntryIndex = 0;
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 1600:					
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 2000:		
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 2414:			
						courseEntryIndex = 32;
						courseExtension = GameObject.Find ("ascotGrass2414").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 3200:					
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					case 4000:					
						courseEntryIndex = 0; 
						courseExtension = GameObject.Find ("ascotGrass4000").GetComponent<VectorCourse>().Container.Points;
						tailEntryIndex = 0;
						break;
					default: break;
					}
				}
			}
			else if (terrain == 1) {
				// Mock dirt
			}
		} 
		
		else if (track_id == 29 || track_id == 30) {
			// Monbetsu
			if (terrain == 1) {
				// Here the main array itself depends on the length: monbetsuDirtMainS for 1200 and
				// monbetsuDirtMainL for 1800 and 2000. An unlisted length leaves course unchanged.
				switch (meters) {
				case 1200:
					course = GameObject.Find ("monbetsuDirtMainS").GetComponent<VectorCourse>().Container.Points; 
					courseEntryIndex = 0;
					courseExtension = GameObject.Find ("monbetsuDirt1200").GetComponent<VectorCourse>().Container.Points;
					break;
				case 1800:
					course = GameObject.Find ("monbetsuDirtMainL").GetComponent<VectorCourse>().Container.Points;
					courseEntryIndex = 64;
					courseExtension = GameObject.Find ("monbetsuDirt1800").GetComponent<VectorCourse>().Container.Points; 
					break;
				case 2000:
					course = GameObject.Find ("monbetsuDirtMainL").GetComponent<VectorCourse>().Container.Points;
					courseEntryIndex = 61;
					courseExtension = GameObject.Find ("monbetsuDirt2000").GetComponent<VectorCourse>().Container.Points;					
					break;
				default: break;
				}
			}
		}
		else if (track_id == 31) {
			// Epsom
			if (terrain == 0) {
				switch (meters) {
				case 2420:
					// The whole path comes from the epsomGrass2420 object, so courseExtension is
					// not set by this case.
					VectorCourse epsomVectors = GameObject.Find("epsomGrass2420").GetComponent<VectorCourse>();
					course = epsomVectors.Container.Points;
					courseEntryIndex = 0;					
					// This is the only branch that assigns mainCourseSlopeCalculator; other calls
					// keep whatever value it already had.
					mainCourseSlopeCalculator = epsomVectors.Container.SlopeCalculator;
					break;
				default: break;
				}
			}
		}
		else if (track_id == 32) {
			// Gulfstream Park
			if (terrain == 0) {
				switch (meters) {
				case 1911:
					// Turf 1911 m is the only grass length for this track; the path starts at row
					// 0 of the loaded array.
					VectorCourse turfVectors = GameObject.Find ("gulfstreamParkGrass1911").GetComponent<VectorCourse>();
					course = turfVectors.Container.Points;
					courseEntryIndex = 0;
					break;
				default: break;
				}
			}
			else if (terrain == 1) {
				switch (meters) {
				case 1810:
					// The dirt object name is used as it stands; this lookup only succeeds if the
					// scene contains an object with exactly this name.
					VectorCourse dirtVectors = GameObject.Find ("gulfstreamParkDart1810").GetComponent<VectorCourse>();
					course = dirtVectors.Container.Points;
					courseEntryIndex = 0;
					break;
				default: break;
				}
			}
		}

		// courseModel is null when dynamicRetrieval found no known course object, and then this
		// cleanup is skipped.
		if (courseModel != null) {
			// Runs after every lookup above, so all GameObject.Find calls for VectorCourse objects
			// have already happened before their objects are removed.
			var prevCourses = UtilityFunction.findInChildren<VectorCourse> (courseModel, false);

			foreach (var prevCourse in prevCourses) {
				// Unity's Destroy is deferred to the end of the current frame, so these objects
				// are still present while this method finishes.
				Destroy (prevCourse.gameObject);
			}
		}

		// Must come after the branch selection, because it reads course, courseExtension and
		// courseEntryIndex. If no branch set course and there is no extension, the else path in
		// getInitialRotation has no array to read.
		getInitialRotation ();
	}

	/// <summary>
	/// Tries a fixed list of scene object names in order and returns a label for the first active
	/// match, so at most one label is returned even if several models are loaded. Each failed Find
	/// stores null in courseModel; when nothing matches, courseModel ends as null and the result is
	/// "error".
	/// </summary>
	public string dynamicRetrieval () {

		courseModel = GameObject.Find ("courseChukyo");
		// Uses UnityEngine.Object's implicit bool conversion, which is false for null and for
		// destroyed objects.
		if (courseModel) {
			return "Chukyo";
		}

		courseModel = GameObject.Find ("courseFukushima");
		if (courseModel) {
			return "Fukushima";
		}

		courseModel = GameObject.Find ("courseHakodate");
		if (courseModel) {
			return "Hakodate";
		}

		courseModel = GameObject.Find ("courseHanshin");
		if (courseModel) {
			return "Hanshin";
		}

		courseModel = GameObject.Find ("courseKokura");
		if (courseModel) {
			return "Kokura";
		}

		courseModel = GameObject.Find ("courseKyoto");
		if (courseModel) {
			return "Kyoto";
		}

		courseModel = GameObject.Find ("courseLongChamp");
		if (courseModel) {
			return "Longchamp";
		}

		courseModel = GameObject.Find ("courseMeydan");
		if (courseModel) {
			return "Meydan";
		}

		courseModel = GameObject.Find ("courseNakayama");
		if (courseModel) {
			return "Nakayama";
		}

		courseModel = GameObject.Find ("courseNiigata");
		if (courseModel) {
			return "Niigata";
		}

		courseModel = GameObject.Find ("courseSapporo");
		if (courseModel) {
			return "Sapporo";
		}

		courseModel = GameObject.Find ("courseTokyo");
		if (courseModel) {
			return "Tokyo";
		}

		courseModel = GameObject.Find ("courseFunabashi");
		if (courseModel) {
			return "Funabashi";
		}

		courseModel = GameObject.Find ("courseOi");
		if (courseModel) {
			return "Oi";
		}

		courseModel = GameObject.Find ("courseKawasaki");
		if (courseModel) {
			return "Kawasaki";
		}

		courseModel = GameObject.Find ("courseMorioka");
		if (courseModel) {
			return "Morioka";
		}

		courseModel = GameObject.Find ("courseUrawa");
		if (courseModel) {
			return "Urawa";
		}

		courseModel = GameObject.Find ("courseSeoul");
		if (courseModel) {
			return "Seoul";
		}

		courseModel = GameObject.Find ("coursePusan");
		if (courseModel) {
			return "Pusan";
		}

		courseModel = GameObject.Find ("courseJeju");
		if (courseModel) {
			return "Jeju";
		}

		courseModel = GameObject.Find ("courseSantaanita");
		if (courseModel) {
			return "Santaanita";
		}

		courseModel = GameObject.Find ("courseShatin");
		if (courseModel) {
			return "Shatin";
		}

		courseModel = GameObject.Find ("courseAscot");
		if (courseModel) {
			return "Ascot";
		}

		courseModel = GameObject.Find ("courseMonbetsu");
		if (courseModel) {
			return "Monbetsu";
		}

		courseModel = GameObject.Find ("courseEpsom");
		if (courseModel) {
			return "Epsom";
		}

		courseModel = GameObject.Find ("courseGulfstreamPark");
		if (courseModel) {
			return "GulfstreamPark";
		}

		// Logs the failure but does not throw, so retrieveCourse carries on with the id-based
		// branch selection.
		Debug.LogError ("You have not set a course prefab");

		return "error";
	}

	// This function will attach a path A to path B if the path B is extended off of path A.
	private float[,] forcePathJoin (float[,] A, float[,] B) {
		// Length counts every element of a 2D array, so halving it gives the row count of a
		// two-column grid.
		float[,] result = new float[A.Length / 2 + B.Length / 2, 2];
		int i = 0;
		bool canCopy = true;

		for (i = 0; i < result.Length / 2; i++) {
			// Switch to copy second junction
			if (i == A.Length / 2) {
				// canCopy flips once, when i first reaches A's row count; every later row is taken
				// from B.
				if (canCopy) canCopy = false;
			}

			if (canCopy) {
				result [i, 0] = A [i, 0];
				result [i, 1] = A [i, 1];
			} else {
				// Subtracting A's row count maps result row i to B's row i minus that count,
				// starting at B's first row.
				result [i, 0] = B [i - (A.Length / 2), 0];
				result [i, 1] = B [i - (A.Length / 2), 1];
			}
		}
		
		return result;
	}

	/// <summary>
	/// Turns the first segment of the active path into a heading in degrees. The segment is the
	/// first two rows of courseExtension when one is set, otherwise courseEntryIndex and the row
	/// after it in course.
	/// </summary>
	public void getInitialRotation () {
		float dx;
		float dy;
		 
		if (courseExtension != null) {
			// Uses the first point minus the second, so the vector points backwards along the
			// path; the +180 below turns it around.
			dx = courseExtension[0,0] - courseExtension[1,0];
			dy = courseExtension[0,1] - courseExtension[1,1];
		} else {
			// Requires courseEntryIndex + 1 to be a valid row of course, otherwise the array
			// access throws IndexOutOfRangeException.
			dx = course[courseEntryIndex, 0] - course[courseEntryIndex + 1, 0];
			dy = course[courseEntryIndex, 1] - course[courseEntryIndex + 1, 1];
		}

		// Converts radians to degrees and adds 180. Example: dx = -1 and dy = 0 (the path heads
		// toward +x) gives Atan2 = π, so dir = 180 + 180 = 360.
		float dir = Mathf.Atan2 (dy, dx) / Mathf.PI * 180 + 180;

		// Continuing the example, 360 is above 180, so dir becomes 0. A value of exactly 180 (dx =
		// 1, dy = 0) takes neither branch.
		if (dir > 180) {
			dir -= 360;
		} else if (dir < 180) {
			dir += 360;
		}

		// Stored negated, so the example with the path heading toward +x ends as 0 and dir = 180
		// ends as -180.
		initialDirection = -dir;
	}

	public string track
	{
		get {
			return _track;
		}
		set {
			_track = value;
		}
	}

	public float[,] course
	{
		get {
			return _course;
		}
		set {
			_course = value;
		}
	}

	public float[,] courseExtension
	{
		get {
			return _courseExtension;
		}
		set {
			_courseExtension = value;
		}
	}

	/// <summary>
	/// Epsom is the only branch of retrieveCourse that assigns this property.
	/// </summary>
	public VectorCourse.SlopeCalculator mainCourseSlopeCalculator { get; set; }
	public VectorCourse.SlopeCalculator extensionCourseSlopeCalculator { get; set; }

	/// <summary>
	/// Unsigned, so it cannot go below 0. Cases that share one extension array use it to tell race
	/// lengths apart.
	/// </summary>
	public uint tailEntryIndex
	{
		get {
			return _tailEntryIndex;
		}
		set {
			_tailEntryIndex = value;
		}
	}

	/// <summary>
	/// Unsigned row index into course, read by getInitialRotation together with the next row.
	/// </summary>
	public uint courseEntryIndex
	{
		get {
			return _courseEntryIndex;
		}
		set {
			_courseEntryIndex = value;
		}
	}

	public float initialDirection {
		get {
			return _initialDirection;
		}
		set {
			_initialDirection = value;
		}
	}



	/// <summary>
	/// False for every id getInverseFlag lists and for Tokyo; true for the other ids.
	/// </summary>
	public bool inverse {
		get {
			return _inverse;
		}
		set {
			_inverse = value;
		}
	}


	// Distance to split the horse gates by
	public int spreadDistance {
		get {
			return _spreadDistance;
		}
		set {
			_spreadDistance = value;
		}
	}

	/// <summary>
	/// The private setter means only code in this class, in practice dynamicRetrieval, can change
	/// which model is recorded.
	/// </summary>
	public GameObject courseModel {
		get {
			return _courseModel;
		}
		private set {
			_courseModel = value;
		}
	}

	// Length of race in meters
	public int courseLength {
		get {
			return _courseLength;
		}
		set {
			_courseLength = value;
		}
	}

	/// <summary>
	/// Set from the terrain argument at the start of retrieveCourse. The Seoul branch assigns to
	/// the parameter, not to this property.
	/// </summary>
	public int terrain {
		get {
			return _terrain;
		}

		set {
			_terrain = value;
		}
	}

	/// <summary>
	/// Both id lists return false; any other id returns true. Example: 13 or 6 gives false, while 1
	/// or 12 gives true.
	/// </summary>
	private bool getInverseFlag(int track_id) {
		// Contains comes from System.Linq. A new array is built on each call, so lookup cost grows
		// with the list length but no state is kept between calls.
		if ((new int[]{11, 13, 16, 17, 18, 19, 20, 21, 23, 24, 26, 31, 32}).Contains(track_id)) {
			return false;
		}

		if ((new int[]{3, 6}).Contains(track_id)) {
			return false;
		}

		return true;
	}
}
