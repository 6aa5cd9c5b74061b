/*
 * Holds compile-time string constants: host name parts in EVN_NAME and EVN_STATIC_NAME, plus
 * ENV_UIID. Because they are const, their values are fixed into the code that reads them when it
 * is compiled.
 */
using UnityEngine;

//========================================================================
//ローカル環境用の情報定義
//
//このスクリプトを配置したら_ReadMe.txtに記載してある変更をお願いします。
//
//システム側からはEVN_NAMEを参照しにきます。
//このEVN_NAMEが''以外のものなら、システム側で与えられたアドレスの代わりに
//該当するドメインを使用します。
//通信先は公開鍵/秘密鍵で設定するアドレスです。
//システム側の詳細は別途
//
//EVN_STATIC_NAMEはEVN_NAMEと同じものを入力してください。
//========================================================================
public class LocalSetting {

	//アドレスのホスト名部分を入力する。
	public const string EVN_NAME = "";
	public const string ENV_UIID = "";

	//3DSインターネット接続用の静的ファイルサーバーのホスト名部分を入力する。
	public const string EVN_STATIC_NAME = "";


}
