/*
 * Shows a skill or inbreed icon whose sprite is chosen by the skill's id and level, both read from
 * JSON.
 */
using UnityEngine;

public class HorseSkillIcon : MonoBehaviour
{
	public class HorseSkill
	{
		public enum TYPE
		{
			SKILL,
			INBREED,
		}

		TYPE type;
		int id;
		int level;

		public HorseSkill(TYPE i_type, JSONObject i_json)
		{
			this.type = i_type;
			this.id = JsonUtility.getByJsonToInteger(i_json, "id");
			this.level = JsonUtility.getByJsonToInteger(i_json, "level");
		}

		public TYPE Type
		{
			get { return type; }
		}
		public int Id
		{
			get { return id; }
		}
		public int Level
		{
			get { return level; }
		}
	}

	[SerializeField]
	UISprite iconSprite;

	public void Apply(HorseSkill i_skill)
	{
		// An id of 0 means no skill, so the icon is hidden.
		if(i_skill == null || i_skill.Id == 0)
		{
			gameObject.SetActivateSafety(false);
			return;
		}
		// Id 12 at level 3 gives "icon_skill_12_3".
		iconSprite.spriteName = "icon_skill_" + i_skill.Id + "_" + i_skill.Level;
		gameObject.SetActivateSafety(true);
	}
}
