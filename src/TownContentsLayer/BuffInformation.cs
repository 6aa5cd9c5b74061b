/*
 * Holds a name label and a description label for a buff. Apply writes both texts and skips any
 * label that isn't assigned, applying the width and line-count limits to the description first.
 */
using System;
using UnityEngine;

namespace TownContentsLayer
{
	[Serializable]
	public class BuffInformation : System.Object
	{
		[SerializeField]
		UILabel nameLabel;
		[SerializeField]
		UILabel descriptionLabel;
		[SerializeField]
		int descriptionWidth = 240;
		[SerializeField]
		int descriptionLineCount = 6;

		public string ShowingBuffDescriptionText
		{
			get
			{
				// Returns an empty string, not null, when no description label is assigned.
				if (descriptionLabel == null) {
					return string.Empty;
				}
				return descriptionLabel.text;
			}
		}

		public void Apply(string i_name, string i_description)
		{
			if (nameLabel != null) {
				nameLabel.text = i_name;
			}
			if (descriptionLabel != null) {
				// The limits are set before the text so the new description is laid out with them.
				// Defaults are 240 wide and 6 lines.
				descriptionLabel.lineWidth = descriptionWidth;
				descriptionLabel.maxLineCount = descriptionLineCount;
				descriptionLabel.text = i_description;
			}
		}
	}
}
