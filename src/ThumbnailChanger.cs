/*
 * Sets up the pose screen for the character chosen by the static ID that SceneChanger.Change
 * stores before loading the camera scene. Awake loads that character's default image and fills a
 * page-by-thumbnail grid under content with background, pose and frame textures. Resource names
 * are built from the enum value and the pose letters A–D. IDs below 7 get 4 scroll pages and show
 * the third and fourth pages and each page's fourth slot, while other IDs get 2 pages with those
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThumbnailChanger : MonoBehaviour {

	enum characterID
	{
		TSU,VIN,KAI,NII,HIN,SEI,KUR,AIZ,KAN,HAT,NAN,FOl
	};

	public static int ID ;
	private characterID nowcharacterID;

	public RawImage character;
	public GameObject charaposemode;

	//変更する画像
	private Texture changepose;
	//サムネイルの名前
	private string thumbnailname;
	
	[SerializeField]
	private int page = 4;
	[SerializeField]
	private int thumbnail = 4;

	public GameObject content;

	public GameObject scrollpage_cs;
	private ScrollPage scrollpage;


	void Awake()
	{

		// Enum.ToObject does not check the range, so an ID with no enum member would appear as its
		// number in the resource paths.
		nowcharacterID = (characterID)System.Enum.ToObject(typeof(characterID), ID);

		character.GetComponent<RawImage> ().texture = Resources.Load ("Sprites/CHA/CHA_"+nowcharacterID+"_PA_A") as Texture;

		scrollpage = scrollpage_cs.GetComponent<ScrollPage>();

		for (int i = 0; i < page; i++) {
			
			GameObject pageobj = content.transform.FindChild("page"+(i+1)).gameObject;

			

			for (int j = 0; j < thumbnail; j++) {
			
				GameObject thumbnailobj = pageobj.transform.FindChild("thumbnail"+(j+1)).gameObject;

				thumbnailobj.GetComponent<RawImage>().texture = Resources.Load("Sprites/UI/UI_THU_BG") as Texture;

				GameObject thuimage = thumbnailobj.transform.FindChild("thumbnail").gameObject;

				// Example: page index 1 and slot 2 for KAI load Sprites/THU/THU_KAI_PB_C.
				thuimage.GetComponent<RawImage>().texture = Resources.Load("Sprites/THU/THU_"+nowcharacterID+"_P"+Pose(i)+"_"+Pose(j)) as Texture;

				GameObject waku = thumbnailobj.transform.FindChild("wak").gameObject;

				waku.GetComponent<RawImage>().texture = Resources.Load("Sprites/UI/UI_THU_WAK") as Texture;
				

				if(ID < 7){
					scrollpage.horizontalPages = 4;

					if(i == 2 || i == 3){
						pageobj.SetActive(true);

					}else if(j==3){
						thumbnailobj.SetActive(true);
					}
				}else{
					scrollpage.horizontalPages = 2;

					if(i == 2 || i == 3){


						pageobj.SetActive(false);

				}else if(j==3){
					thumbnailobj.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps 0–3 to A–D; any other value gives a space.
	/// </summary>
	private char Pose(int num)
	{
		char ch = ' ';
		switch(num){
		case 0:
			ch = 'A';
			break;
		case 1:
			ch = 'B';
			break;
		case 2:
			ch = 'C';
			break;
		case 3:
			ch = 'D';
			break;
		}

		return ch;
	}

	public void Thumbnailbutton(GameObject obj)
	{
		// For a thumbnail texture named THU_KAI_PB_C, Substring(3) gives _KAI_PB_C, and the pose
		// loads from Sprites/CHA/CHA_KAI_PB_C.
		thumbnailname = obj.GetComponent<RawImage>().texture.name;
		
		//先頭3文字をカット
		changepose = Resources.Load("Sprites/CHA/CHA"+thumbnailname.Substring(3)) as Texture;
		
		character.texture = changepose;
		
		charaposemode.SetActive (false);
	}
	
}
