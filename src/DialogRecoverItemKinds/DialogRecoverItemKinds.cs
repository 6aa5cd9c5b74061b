/*
 * Two string-property contracts for recovery dialog entries: title, value and unit, or icon name,
 * title and unit.
 */
using UnityEngine;

namespace DialogRecoverItemKinds {
	//回復量を表示するための情報を属性で保持します。
	public interface IEffectiveKind {
		string Title { get ;set; }
		string Value { get; set; }
		string Unit { get ;set; }
	}

	//効果の無い相場を属性で保持します。
	public interface IConsumeKind {
		string IconName { get; set; }
		string Title { get;set;}
		string Unit { get;set; }
	}
}
