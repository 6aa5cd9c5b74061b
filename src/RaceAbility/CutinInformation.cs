/*
 * Pairs an ability id with a cutin type and picks which of several pending cutins to show. The
 * static picker walks ShowPriority, Type_1 before Default, and returns the first list entry with
 * that type. An empty list gives null, and an entry whose type is not in ShowPriority is never
 * picked.
 */
using System.Collections.Generic;

namespace RaceAbility
{
	public class CutinInformation
	{
		/// <summary> 
		/// カットインの表示優先度（ここにあるものが上に来る）
		/// </summary> 
		private static readonly List<CutinType> ShowPriority = new List<CutinType>()
		{
			RaceAbility.CutinType.Type_1,
			RaceAbility.CutinType.Default,
		};
	

		public CutinInformation(string i_abilityId, CutinType i_cutinType)
		{
			this.AbilityId = i_abilityId;
			this.CutinType = i_cutinType;
		}

		public string AbilityId { get; private set; }

		public CutinType CutinType { get; private set; }

		/// <summary> 
		/// 最も優先度が高いカットイン情報を一つ取得する
		/// </summary> 
		/// <returns> 存在しない場合はnullを返す </returns>
		public static CutinInformation PickupCutinInformationShow1stPriority(List<CutinInformation> i_informations)
		{
			foreach (CutinType priority in ShowPriority)
			{
				CutinInformation information = i_informations.Find(x => x.CutinType == priority);
				if (information == null)
				{
					continue;
				}

				return information;
			}

			return null;
		}
	}
}
