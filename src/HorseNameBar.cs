/*
 * Fills a horse's name bar from a HorseBase.STATUS: a label with sex, age and name, a class
 * sprite, a capacity rank icon, and an optional ability icon. Each part is skipped when its object
 * is unassigned.
 */
using UnityEngine;

public class HorseNameBar : MonoBehaviour
{
	[SerializeField] GameObject nameObj;
	[SerializeField] GameObject classObj;
	[SerializeField] GameObject capacityObj;
	[SerializeField] GameObject abilityIconObj;

	public void setStatus( HorseBase.STATUS status )
	{
		// 名前
		if ( nameObj != null ) {
			var	nameLabel = nameObj.GetComponent<UILabel>();

			int age = UtilityProject.getHorseAge( status.Age, SingletonMonoBehaviour<DataManager>.Instance.calender.date );
			string ageStr = age.ToString();
			// An age of 100 or more with State 2 shows "？" instead of the number.
			if ( 100 <= age && status.State == 2 ) {
				ageStr = "？";
			}

			nameLabel.text = "" + UtilityProject.SexString[status.Sex] + ageStr + "歳 " + status.Name;
		}

		// 階級
		if ( classObj != null ) {
			string classSpriteName = UtilityProject.getClassSpriteName( status );
			NGUISupport.changeSpriteImage( classObj, classSpriteName, null );
		}

		// 実力
		if ( capacityObj != null ) {
			string capacitySpriteName = UtilityProject.getRankSpriteName( status.rankCapacity );
			// The rank sprite name gets the "Icon" suffix appended.
			capacitySpriteName += "Icon";
			NGUISupport.changeSpriteImage( capacityObj, capacitySpriteName, null );
		}

		if ( abilityIconObj != null ) {
			if ( 0 < status.abilityIconType ) {
				var	abilityIcon = abilityIconObj.GetComponent<UISprite>();
				// Type 4 uses the decoration sprite; any other positive type uses the ability
				// sprite.
				if ( status.abilityIconType == 4 ) {
					abilityIcon.spriteName = "DecorationIcon";
				} else {
					abilityIcon.spriteName = "AbilityIcon";
				}

				abilityIconObj.SetActive( true );

				// This branch moves capacityObj without checking it for null, so assigning
				// abilityIconObj needs capacityObj assigned too; the capacity icon sits 20 units
				// further left while the ability icon shows.
				capacityObj.transform.localPosition = new Vector3( -150.0f, -3.0f, 0.0f );
			} else {
				abilityIconObj.SetActive( false );

				capacityObj.transform.localPosition = new Vector3( -130.0f, -3.0f, 0.0f );
			}
		}
	}
}
