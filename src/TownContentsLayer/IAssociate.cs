namespace TownContentsLayer {
	// Assignセクションのオーナーに対して実装します。
	// TownObject.Staydata等の管理情報を、
	// plateLayerのオーナーで統一的に受け取り、
	// plateLayerに通知するようにする。
	internal interface IAssociate {
		// TownObjectをLayerプレハブにアタッチし、
		// 関連付ける
		void AssociateTownObjectToLayer( TownObjectBase i_townObject );
	}
}
