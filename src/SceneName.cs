using UnityEngine;

/// <summary>
/// シーン名を定義するクラスです.
/// </summary>
public static class SceneName
{
	/// <summary>
	/// Splashのシーン名.
	/// </summary>
	public const string SceneSplash = "SceneSplash"; // Splash

	/// <summary>
	/// ロード画面.
	/// </summary>
	public const string SceneLoading = "SceneLoading"; // Loading

	/// <summary>
	/// メイン画面.
	/// </summary>
	public const string SceneGameMain = "SceneGameMain"; // GameMain

	/// <summary>
	/// 遭遇演出.
	/// </summary>
	public const string SceneAdventur = "SceneAdventur"; // Adventur

	/// <summary>
	/// アルバム画面.
	/// </summary>
	public const string SceneAlbum = "SceneAlbum"; // Album

	/// <summary>
	/// エリアセレクト画面.
	/// </summary>
	public const string SceneAreaSelect = "SceneAreaSelect"; // AreaSelect

	/// <summary>
	/// 持ち物画面.
	/// </summary>
	public const string SceneBelongings = "SceneBelongings"; // Belongings

	/// <summary>
	/// 図鑑詳細画面.
	/// </summary>
	public const string SceneCharacterDetail = "SceneCharacterDetail"; // CharacterDetail

	/// <summary>
	/// 図鑑一覧画面.
	/// </summary>
	public const string SceneCharacterList = "SceneCharacterList"; // CharacterList

	/// <summary>
	/// 遊び方画面.
	/// </summary>
	public const string SceneHowToPlay = "SceneHowToPlay"; // HowToPlay

	/// <summary>
	/// 設定画面.
	/// </summary>
	public const string SceneOption = "SceneOption"; // Option

	/// <summary>
	/// ショップ画面.
	/// </summary>
	public const string SceneShop = "SceneShop"; // Shop

	/// <summary>
	/// カメラ画面.
	/// </summary>
	public const string Camera = "Camera";  // Camera

	/// <summary>
	/// デバッグ画面.
	/// </summary>
	public const string SceneDebug = "SceneDebug"; // Debug

	/// <summary>
	/// UIチェックボックス画面.
	/// </summary>
	public const string SceneUICheckbox = "SceneUICheckbox"; // UICheckbox

	/// <summary>
	/// UIダイアログ画面.
	/// </summary>
	public const string SceneUIDialog = "SceneUIDialog"; // UIDialog

	/// <summary>
	/// UIダイアログスクロールビュー画面.
	/// </summary>
	public const string SceneUIDialogScrollView = "SceneUIDialogScrollView"; // UIDialogScrollView

	/// <summary>
	/// UIドラッグ画面.
	/// </summary>
	public const string SceneUIDraggable = "SceneUIDraggable"; // UIDraggable

	/// <summary>
	/// UIドラッグエリア画面.
	/// </summary>
	public const string SceneUIDraggableArea = "SceneUIDraggableArea"; // UIDraggableArea

	/// <summary>
	/// UIゲーム画面.
	/// </summary>
	public const string SceneUIGauge = "SceneUIGauge"; // UIGauge

	/// <summary>
	/// UIサンプル画面.
	/// </summary>
	public const string SceneUISample = "SceneUISample"; // UISample

	/// <summary>
	/// UIスクロールビュー画面.
	/// </summary>
	public const string SceneUIScrollView = "SceneUIScrollView"; // UIScrollView

	/// <summary>
	/// テスト画面.
	/// </summary>
	public const string SceneTest = "SceneTest"; // Test
}
