/*
 * Runs a room-escape puzzle from the camera object. Update sends each mouse release that is not on
 * selected UI to TapObj, which raycasts layer 8 and branches on the hit object's name to move the
 * camera, open things, pick up items or turn code dials. Items go through GetItem into a five-slot
 * inventory in ItemListItemNo, and SelectItemNum holds the chosen item that many taps test.
 * Progress is kept as 0/1 PlayerPrefs flags that Start replays to rebuild the room. Zoom has two
 * levels: a per-object flag for the first, and CameraZoomKey for a close-up whose prior pose
 * ShowBackBtn saves and PushFootBtns(0) restores.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MainStage : MonoBehaviour {
  
    /// <summary>
    /// Index of the current standing view, kept in 0..3 by PushFootBtns; Table taps only work in
    /// view 1.
    /// </summary>
    private int CameraPos = 0;
    public Ray ray;
    public Ray rayItem;
    public RaycastHit hit;
    private GameObject selectedGameObject;
    private EventSystem eventsystem;

    public GameObject SideBtns;
    public GameObject BackBtn;
    private Vector3 PreCameraPos;
    private Vector3 PreCameraRot;
    /// <summary>
    /// True only while in a second-level close-up; most first-level zoom cases check that it is
    /// false, and PushFootBtns(0) uses it to choose between restoring the saved pose and leaving
    /// zoom entirely.
    /// </summary>
    private bool CameraZoomKey = false;


    /// <summary>
    /// Counts camera moves. GetItem shows the item modal and plays its sound only when this is
    /// nonzero, so items re-added by Start, before any move, come back silently.
    /// </summary>
    private int IdoNum = 0;
    private bool DoorZoomKey = false;
    private bool ShelfDownZoomKey = false;
    private bool ShelfUpZoomKey = false;
    private bool TanaZoomKey = false;
    private bool LockerZoomKey = false;
    private bool HakariZoomKey = false;
    private bool TableZoomKey = false;
    private bool SafeZoomKey = false;
    public GameObject KeyBoxObj, SafeObj, SafePassObj, TanaObj, LockerObj, LockerPassObj, ShelfUpObj, TableObj;


    public GameObject[] ItemBtn;
    public GameObject ItemBtnWrap;
    /// <summary>
    /// Position in this array is the item number shared with ItemSprites, ItemObj and GetItem, and
    /// each entry is the PlayerPrefs key that records the item was picked up.
    /// </summary>
    private string[] SaveItemName = {"Scissors","Hint1","BottleOpener","Bottle","Broom","HakariUkeItem","Driver","USB","DoorKey"};
    /// <summary>
    /// -2 means nothing selected; it differs from the empty-slot value -1, so PushItemBtn's
    /// equality test cannot match an empty slot and open the modal.
    /// </summary>
    private int SelectItemNum = -2;
    /// <summary>
    /// Five inventory slots, each -1 when empty or the item number it holds; slot i is shown by
    /// ItemBtn[i].
    /// </summary>
    private int[] ItemListItemNo = {-1, -1, -1, -1, -1};
    public GameObject ItemModal;
    public GameObject ModalItemImg;
    public GameObject FootBtns;

    public Sprite[] ItemSprites;
    public Sprite ItemNullSprite;

    public GameObject[] ItemObj;
    public GameObject[] KeyBoxPassObj;
    public GameObject KeyBoxOpen, KeyBoxClose;
    /// <summary>
    /// One digit 0..9 per dial, also used as the index into KeyBoxPassMaterial, so that array needs
    /// ten entries.
    /// </summary>
    private int[] KeyBoxPassNum = new int[4];
    public Material[] KeyBoxPassMaterial;

    public GameObject[] USBBoxObj;

    public GameObject[] SafePassBlack;
    public GameObject[] SafeDoorObj;
    /// <summary>
    /// Each value cycles 0..3 and sets the height of the matching SafePassBlack bar.
    /// </summary>
    private int[] SafePassNum = new int[4];

    public GameObject[] LockerPassTextObj;
    public GameObject[] LockerDoorObj;
    /// <summary>
    /// Each value cycles 0..10 and indexes the eleven letters of LockerPassChar.
    /// </summary>
    private int[] LockerPassNum = new int[4];
    private string[] LockerPassChar = {"A","B","C","D","E","F","G","H","I","J","K"};

    public GameObject[] TanaPassBtnObj;
	public GameObject[] TanaDoorObj;
    /// <summary>
    /// The last six Tana buttons pressed, newest at index 0 and oldest at index 5.
    /// </summary>
    private int[] TanaPassNum = new int[6];
    private bool TanaTopOpenFlag = false;
    /// <summary>
    /// Set only in memory, not saved, so after a reload the bottom door opens from its saved flag
    /// instead.
    /// </summary>
    private bool HimoCutFlag = false;
    public GameObject TanaHimoObj;

    public GameObject HakariUkeObj;
    private bool HakariUkeFlag = false;
    /// <summary>
    /// Allows only one item on the Hakari at a time; placing sets it, taking the item back clears
    /// it.
    /// </summary>
    private bool HakariInItemFlag = false;
    /// <summary>
    /// Index 0 is used for Driver, 1 for Scissors and 2 for BottleOpener; HakariHari[3] is the
    /// needle shown while nothing is placed.
    /// </summary>
    public GameObject[] HakariInItem, HakariHari;

    public GameObject PCHintObj;

    public GameObject GameMessageWrap, GameMessageText;
    public AudioClip BtnClip, KachiClip, GetItemClip;


    // Use this for initialization
    void Start () {
        // Requires a scene object named exactly EventSystem; Update reads it every frame.
        eventsystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        // Same pose as view 0 in PushFootBtns, matching CameraPos starting at 0.
        this.transform.position = new Vector3(0.1f, 2.0f, -4.1f);
        this.transform.rotation = Quaternion.Euler(14.8f, 0, 0);


        // Nine is the length of SaveItemName. GetItem puts each saved item back in a slot,
        // destroys its scene object and drops items whose use is already recorded, so the
        // inventory matches saved progress.
        for(int i=0; i<9; i++){
            if(PlayerPrefs.GetInt(SaveItemName[i], 0)==1){
                GetItem(i);
            }
        }
        // Shows the open variant directly, skipping the intermediate door object that the code
        // puzzle reveals.
        if(PlayerPrefs.GetInt("OpenSafe", 0)==1){
            SafeDoorObj[0].SetActive(false);
            SafeDoorObj[2].SetActive(true);
        }
        if(PlayerPrefs.GetInt("OpenTanaBottom", 0)==1){
            TanaDoorObj[2].SetActive(false);
            TanaDoorObj[3].SetActive(true);
        }
        if(PlayerPrefs.GetInt("OpenLocker", 0)==1){
            LockerDoorObj[0].SetActive(false);
            LockerDoorObj[2].SetActive(true);
        }
        if(PlayerPrefs.GetInt("SetHakariUke", 0)==1){
            HakariUkeObj.SetActive(true);
            HakariUkeFlag = true;
        }
        // Only the flag is restored; the top door stays closed until tapped, and TapObj then opens
        // it without the code.
        if(PlayerPrefs.GetInt("OpenTanaTop", 0)==1){
            TanaTopOpenFlag = true;
        }
        if(PlayerPrefs.GetInt("OpenUSBBox", 0)==1){
            USBBoxObj[0].SetActive(false);
        }
        if(PlayerPrefs.GetInt("SetUSB", 0)==1){
            PCHintObj.SetActive(true);
        }
        if(PlayerPrefs.GetInt("OpenKeyBox", 0)==1){
            KeyBoxClose.SetActive(false);
            KeyBoxOpen.SetActive(true);
        }
	}

    public void PushHomeBtn(){
        GetComponent<AudioSource>().PlayOneShot(BtnClip);
        FadeManager.Instance.LoadLevel("Title", 0.5f);
    }
    public void PushTest2Btn(){
        GetComponent<AudioSource>().PlayOneShot(BtnClip);
        // Clears every saved flag, but objects already in the scene keep their state until it is
        // loaded again.
        PlayerPrefs.DeleteAll();
    }
	
	// Update is called once per frame
	void Update () {
        // Taps on a selected UI element are left to the UI and never reach the raycast.
        if(Input.GetMouseButtonUp(0) && eventsystem.currentSelectedGameObject==null){
            TapObj();
        }
	}

    /// <summary>
    /// Turns the field of view into radians, then scales by aperture and screen aspect. Example:
    /// fov 60 and aperture 1 give half 30° = 0.524 rad, tan 0.577, 0.5 / 0.577 = 0.866, then times
    /// 1080/1920 = 0.487.
    /// </summary>
    private float focalLength( float fov, float aperture){
        //視野角（FOV）と絞り値から焦点距離を求める
        float halfFov = (fov / 2.0f) * Mathf.PI / 180.0f;
        var cofLength = 0.5f / (Mathf.Tan(halfFov) / aperture);
        cofLength *= Screen.height * 1f / Screen.width;
        
        return cofLength;
    }

    public void TapObj(){
        selectedGameObject = null;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Mask 1 << 8 = 256 hits only colliders on layer 8, so interactive objects must sit on
        // that layer.
        if (Physics.Raycast(ray, out hit, 10000000.0f, 1 << 8)) {
            selectedGameObject = hit.collider.gameObject;
            Debug.Log(selectedGameObject.name+"：をおした！");

            // Branches on the GameObject name, so renaming a scene object silently turns its tap
            // into the default no-op.
            switch(selectedGameObject.name){

                //オブジェクトにタッチした時の場合わけ
                //Eventの場合で場合わけしなければならないときは、bool値も使ってる

                case "Door":
                    // Escape needs two taps: the first zooms in and sets DoorZoomKey, a later one
                    // with item 8 (DoorKey) selected runs the clear story.
                    if(DoorZoomKey && SelectItemNum==8){
                        Debug.Log("脱出成功！");
                        StoryManager.TextNum = 10;
                        GetComponent<StoryManager>().ClearStory();
                    }
                    if(CameraZoomKey==false){
                        ShowBackBtn();
                        DoorZoomKey = true;
                        this.transform.position = new Vector3(0.1f,1.17f, 0.11f);
                        this.transform.rotation = Quaternion.Euler(5.699f, 0f, 0f);
                    }
                    break;

                case "ShelfDown":
                    if(CameraZoomKey==false){
                        ShowBackBtn();
                        ShelfDownZoomKey=true;
                        this.transform.position = new Vector3(-2.34f, 2.1f, 1.3f);
                        this.transform.rotation = Quaternion.Euler(35.0f, 0f, 0f);
                        IdoNum++;
                    }
                    break;

                // Unlike the other zooms this does not check CameraZoomKey; turning off its own
                // collider lets rays reach the objects behind it while zoomed.
                case "ShelfUp":
                    ShowBackBtn();
                    ShelfUpZoomKey=true;
                    ShelfUpObj.GetComponent<BoxCollider>().enabled = false;
                    this.transform.position = new Vector3(-1.9f, 1.6f, 0.8f);
                    this.transform.rotation = Quaternion.Euler(329f, 349f, 358f);
                    IdoNum++;
                    break;
                case "HakariUkeItem":
                    // Needs the ShelfUp zoom and the Broom (item 4) selected; GetItem(5) then
                    // removes the broom from the inventory.
                    if(ShelfUpZoomKey && SelectItemNum==4){
                         GetItem(5);
                    }else{
                        ShowGameMessage("高くて手が届かない...");
                    }
                    break;

                case "KeyBox":
                    // Close-up is only reachable from the ShelfDown view; the collider is turned
                    // off so taps reach the code dials, and PushFootBtns(0) turns it back on.
                    if(CameraZoomKey==false && ShelfDownZoomKey==true){
                        CameraZoomKey = true;
                        ShowBackBtn();
                        KeyBoxObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(-2.722f, 1.8f, 2.524f);
                        this.transform.rotation = Quaternion.Euler(83.2f, 0f, 0f);
                        Camera.main.fieldOfView = 40;
                    }
                    break;

                case "USBBox":
                    // The item test comes before the zoom block, so the first tap zooms in and a
                    // later tap with the Driver (item 6) selected swaps the closed box for
                    // USBBoxObj[1].
                    if(SelectItemNum==6 && CameraZoomKey==true){
                        USBBoxObj[0].SetActive(false);
                        USBBoxObj[1].SetActive(true);
                    }
                    if(CameraZoomKey==false && ShelfDownZoomKey==true){
                        CameraZoomKey = true;
                        ShowBackBtn();
                        this.transform.position = new Vector3(-1.998f, 2.141f, 2.268f);
                        this.transform.rotation = Quaternion.Euler(70.3f, 0f, 0f);
                        Camera.main.fieldOfView = 40;
                    }
                    break;
                case "USBBoxOpen":
                    // Only USBBoxObj[0] is hidden again on reload, so USBBoxObj[1] is assumed
                    // inactive in the scene.
                    USBBoxObj[1].SetActive(false);
                    PlayerPrefs.SetInt("OpenUSBBox", 1);
                    break;

                // Sets no zoom flag, so going back takes the full reset path in PushFootBtns.
                case "Board":
                    ShowBackBtn();
                    this.transform.position = new Vector3(2.57f, 1.74f, 0.28f);
                    this.transform.rotation = Quaternion.Euler(8.2f, 0f, 0f);
                    break;

                case "Tana":
                    if(CameraZoomKey==false){
                        ShowBackBtn();
                        TanaZoomKey = true;
                        TanaObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(0.615f, 2.407f, -1.32f);
                        this.transform.rotation = Quaternion.Euler(42.964f, 90.589f, 0.402f);
                    }
                    break;

                case "TanaDoorTop":
                    // Once the code has been solved, each tap opens the door and TanaDoorTopOpen
                    // closes it again; before that, the tap only gives a close-up of the code
                    // buttons.
                    if(TanaTopOpenFlag){
                        TanaDoorObj[0].SetActive(false);
                        TanaDoorObj[1].SetActive(true);
                    }else if(CameraZoomKey==false && TanaZoomKey==true){
                        CameraZoomKey = true;
                        ShowBackBtn();
                        TanaDoorObj[0].GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(1.782f, 1.428f, -0.973f);
                        this.transform.rotation = Quaternion.Euler(0.196f, 90f, 0f);
                        Camera.main.fieldOfView = 40;
                    }
                    break;
                case "TanaDoorTopOpen":
                    TanaDoorObj[0].SetActive(true);
                    TanaDoorObj[1].SetActive(false);
                    break;

                case "TanaDoorBottom":
                    // The open test runs before the cut test, so the first tap with Scissors (item
                    // 0) only cuts and a second tap opens the door.
                    if(HimoCutFlag){
                        TanaDoorObj[2].SetActive(false);
                        TanaDoorObj[3].SetActive(true);
                        PlayerPrefs.SetInt("OpenTanaBottom", 1);
                    }
                    if(SelectItemNum==0){
                        TanaHimoObj.SetActive(false);
                        HimoCutFlag = true;
                    }else if(CameraZoomKey==false){
                        ShowGameMessage("ひもで固定されている...");
                    }
                    break;

                case "Locker":
                    if(CameraZoomKey==false){
                        ShowBackBtn();
                        LockerZoomKey = true;
                        LockerObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(1.6f, 2.0f, -1.32f);
                        this.transform.rotation = Quaternion.Euler(18.714f, 180f, 0f);
                    }
                    break;
                case "LockerPass":
                    if(CameraZoomKey==false && LockerZoomKey==true){
                        CameraZoomKey = true;
                        ShowBackBtn();
                        LockerPassObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(1.602f, 1.44f, -3.01f);
                        this.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                        Camera.main.fieldOfView = 40;
                    }
                    break;
                // LockerDoorObj[0] is closed, [1] is the state after the code and [2] is open; the
                // open state was already saved by TapLockerPassBtn.
                case "LockerDoorOpen1":
                    LockerDoorObj[1].SetActive(false);
                    LockerDoorObj[2].SetActive(true);
                    break;
                case "LockerHint":
                    if(CameraZoomKey==false && LockerZoomKey==true){
                        CameraZoomKey = true;
                        ShowBackBtn();
                        this.transform.position = new Vector3(2.316f, 2.086f, -2.617f);
                        this.transform.rotation = Quaternion.Euler(13.43f, -132.159f, -0.561f);
                        Camera.main.fieldOfView = 40;
                    }
                    break;

                case "Hakari":
                    // Only the first tap zooms; while zoomed with the receiver set and nothing
                    // placed, item 0, 6 or 2 is moved from the inventory onto the Hakari.
                    // DeleteItemListItem sets SelectItemNum to -2, so at most one of these blocks
                    // runs per tap.
                    if(HakariZoomKey && HakariUkeFlag && HakariInItemFlag==false && SelectItemNum==0){
                        DeleteItemListItem(SelectItemNum);
                        HakariInItemFlag = true;
                        HakariInItem[1].SetActive(true);
                        HakariHari[1].SetActive(true);
                        HakariHari[3].SetActive(false);
                    }
                    if(HakariZoomKey && HakariUkeFlag && HakariInItemFlag==false && SelectItemNum==6){
                        DeleteItemListItem(SelectItemNum);
                        HakariInItemFlag = true;
                        HakariInItem[0].SetActive(true);
                        HakariHari[0].SetActive(true);
                        HakariHari[3].SetActive(false);
                    }
                    if(HakariZoomKey && HakariUkeFlag && HakariInItemFlag==false && SelectItemNum==2){
                        DeleteItemListItem(SelectItemNum);
                        HakariInItemFlag = true;
                        HakariInItem[2].SetActive(true);
                        HakariHari[2].SetActive(true);
                        HakariHari[3].SetActive(false);
                    }
                    // Setting the receiver does not require it to be absent.
                    if(HakariZoomKey && SelectItemNum==5){
                        DeleteItemListItem(SelectItemNum);
                        HakariUkeObj.SetActive(true);
                        HakariUkeFlag = true;
                        PlayerPrefs.SetInt("SetHakariUke", 1);
                    }

                    // Runs on every Hakari tap. CameraZoomKey stays false, so no pose is saved,
                    // and the FOV of 40 is undone by the HakariZoomKey branch of PushFootBtns.
                    ShowBackBtn();
                    HakariZoomKey = true;
                    this.transform.position = new Vector3(-1.17f, 2.18f, -1.26f);
                    this.transform.rotation = Quaternion.Euler(14.904f, 180f, 0f);
                    Camera.main.fieldOfView = 40f;
                    break;

                case "Table":
                    // Only the view-1 standing position can zoom to the table; the table collider
                    // is then turned off so the PC and Bottle become hittable.
                    if(CameraPos==1){
                        ShowBackBtn();
                        TableZoomKey = true;
                        TableObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(-1.094f, 1.843f, -2.41f);
                        this.transform.rotation = Quaternion.Euler(29.356f, -90f, 0f);
                    }
                    break;
                case "PC":
                    // Needs the table zoom and the USB (item 7) selected; the USB leaves the
                    // inventory for good, and the saved flag makes GetItem drop it again on
                    // reload.
                    if(TableZoomKey && SelectItemNum==7){
                        DeleteItemListItem(SelectItemNum);
                        PCHintObj.SetActive(true);
                        PlayerPrefs.SetInt("SetUSB", 1);
                    }
                    break;
                case "Bottle":
                    // Needs the BottleOpener (item 2) selected; that item stays in the inventory
                    // and item 3 is added as well.
                    if(TableZoomKey && SelectItemNum==2){
                        GetItem(3);
                    }
                    break;

                case "Safe":
                    if(CameraZoomKey==false){
                        ShowBackBtn();
                        SafeZoomKey = true;
                        SafeObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(-1.17f, 1.19f, 0.36f);
                        this.transform.rotation = Quaternion.Euler(32.377f, -90f, 0f);
                    }
                    break;
                case "SafePass":
                    if(CameraZoomKey==false && SafeZoomKey==true){
                        CameraZoomKey = true;
                        ShowBackBtn();
                        SafePassObj.GetComponent<BoxCollider>().enabled = false;
                        this.transform.position = new Vector3(-1.885f, 0.413f, 0.254f);
                        this.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                        Camera.main.fieldOfView = 40;
                    }
                    break;
                case "SafeDoorOpen1":
                    SafeDoorObj[1].SetActive(false);
                    SafeDoorObj[2].SetActive(true);
                    // The safe is only saved as open when this door is tapped, not when the code
                    // matches.
                    PlayerPrefs.SetInt("OpenSafe", 1);
                    break;
                
                // Each button name's trailing digit is the dial index passed on.
                case "KeyBoxPassBtn0":
                    TapKeyBoxPassBtn(0);
                    break;
                case "KeyBoxPassBtn1":
                    TapKeyBoxPassBtn(1);
                    break;
                case "KeyBoxPassBtn2":
                    TapKeyBoxPassBtn(2);
                    break;
                case "KeyBoxPassBtn3":
                    TapKeyBoxPassBtn(3);
                    break;

                case "SafePassBtn0":
                    TapSafePassBtn(0);
                    break;
                case "SafePassBtn1":
                    TapSafePassBtn(1);
                    break;
                case "SafePassBtn2":
                    TapSafePassBtn(2);
                    break;
                case "SafePassBtn3":
                    TapSafePassBtn(3);
                    break;
                case "LockerPassBtn0":
                    TapLockerPassBtn(0);
                    break;
                case "LockerPassBtn1":
                    TapLockerPassBtn(1);
                    break;
                case "LockerPassBtn2":
                    TapLockerPassBtn(2);
                    break;
                case "LockerPassBtn3":
                    TapLockerPassBtn(3);
                    break;

                case "TanaPassBtn0":
                    TapTanaPassBtn(0);
                    break;
                case "TanaPassBtn1":
                    TapTanaPassBtn(1);
                    break;
                case "TanaPassBtn2":
                    TapTanaPassBtn(2);
                    break;
                case "TanaPassBtn3":
                    TapTanaPassBtn(3);
                    break;

                // Plain pickups; GetItem destroys the scene object only when a slot was free.
                case "Scissors":
                    GetItem(0);
                    break;
                case "HintPanel1":
                    GetItem(1);
                    break;
                case "BottleOpener":
                    GetItem(2);
                    break;
                case "Broom":
                    GetItem(4);
                    break;
                case "Driver":
                    GetItem(6);
                    break;
                case "USB":
                    GetItem(7);
                    break;

                case "HakariInScissors":
                    // Taking an item back off the Hakari only clears it when the inventory has
                    // room, so a full inventory leaves the item and needle as they are.
                    if(!GetItem(0)){
                        break;
                    }
                    HakariInItem[1].SetActive(false);
                    HakariHari[3].SetActive(true);
                    HakariHari[1].SetActive(false);

                    HakariInItemFlag = false;
                    break;
                case "HakariInDriver":
                    if(!GetItem(6)){
                        break;
                    }
                    HakariInItem[0].SetActive(false);
                    HakariHari[3].SetActive(true);
                    HakariHari[0].SetActive(false);
                    HakariInItemFlag = false;
                    break;
                case "HakariInBottleOpener":
                    if(!GetItem(2)){
                        break;
                    }
                    HakariInItem[2].SetActive(false);
                    HakariHari[3].SetActive(true);
                    HakariHari[2].SetActive(false);
                    HakariInItemFlag = false;
                    break;
                case "DoorKey":
                    GetItem(8);
                    break;
                    

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Stores ItemKey in the first empty slot, selects it and moves the highlight there; returns
    /// false with a message and changes nothing when all five slots are full.
    /// </summary>
    private bool GetItem(int ItemKey){
        int InItemFlag = 0;

        // Removing the broom first frees a slot, so this pickup succeeds even with a full
        // inventory.
        if(ItemKey==5){//ハカリ上置きからはかりを受け皿を持ってきたとき
            DeleteItemListItem(4);
        }
        for(int i=0; i<5; i++){
            if(ItemListItemNo[i]==-1){
                
                InItemFlag++;
                ItemListItemNo[i] = ItemKey;
                ItemBtn[i].GetComponent<Image>().sprite = ItemSprites[ItemKey];
                SelectItemNum = ItemKey;
                Debug.Log(SelectItemNum+"を選択中");
                ItemBtnWrap.transform.position = ItemBtn[i].transform.position;
                break;
            }
        }
        if(InItemFlag==0){
            ShowGameMessage("これ以上は持ちきれない");
            return false;
        }
       
        
        
        // Only reached after a slot was filled, so the scene object disappears only once it is
        // really held.
        Destroy(ItemObj[ItemKey]);
        if(IdoNum!=0){
            ItemModalOpen(ItemKey);
            GetComponent<AudioSource>().PlayOneShot(GetItemClip);
        }

        // Drops items whose use is already saved. This matters when Start replays pickups: e.g.
        // Bottle with OpenLocker = 1 is added, then removed again.
        if(ItemKey==3 && PlayerPrefs.GetInt("OpenLocker", 0)==1){
            DeleteItemListItem(3);
        }

        if(ItemKey==5 && PlayerPrefs.GetInt("SetHakariUke", 0)==1){
            DeleteItemListItem(5);
        }
        if(ItemKey==1 && PlayerPrefs.GetInt("OpenTanaTop", 0)==1){
            DeleteItemListItem(1);
        }
        if(ItemKey==7 && PlayerPrefs.GetInt("SetUSB", 0)==1){
            DeleteItemListItem(7);
        }
        // Saved even when the item was just removed above, so each reload repeats the
        // add-then-remove.
        PlayerPrefs.SetInt(SaveItemName[ItemKey], 1);
        return true;
    }

    /// <summary>
    /// Tapping the slot of the selected item opens the modal; tapping another filled slot selects
    /// it. Empty slots hold -1, which never equals SelectItemNum when nothing is selected (-2), so
    /// they change nothing.
    /// </summary>
    public void PushItemBtn(int key){
        if(SelectItemNum == ItemListItemNo[key]){
            ItemModalOpen(key);
        }

        if(ItemListItemNo[key]!=-1){
            ItemBtnWrap.transform.position = ItemBtn[key].transform.position;
            SelectItemNum = ItemListItemNo[key];
        }
        Debug.Log(SelectItemNum+"を選択中");    
    }

    private void ItemModalOpen(int key){
        ItemModal.SetActive(true);
        FootBtns.SetActive(false);
        // The image comes from SelectItemNum, not from the key argument.
        ModalItemImg.GetComponent<Image>().sprite = ItemSprites[SelectItemNum];
    }
    public void ItemModalCloseBtn(){
        FootBtns.SetActive(true);
        ItemModal.SetActive(false);
    }

    /// <summary>
    /// Clears the first slot holding key and always drops the selection, even if another item was
    /// selected; the highlight moves off screen to (-100, -100, -100). Does nothing when key is not
    /// held.
    /// </summary>
    private void DeleteItemListItem(int key){
        for(int i=0; i<5; i++){
            if(ItemListItemNo[i]==key){
                ItemListItemNo[i]=-1;
                ItemBtn[i].GetComponent<Image>().sprite = ItemNullSprite;
                SelectItemNum = -2;
                ItemBtnWrap.transform.position = new Vector3(-100, -100, -100);
                break;
            }
        }
    }


    private void ShowBackBtn(){
        // Callers set CameraZoomKey before calling and move the camera after, so the pose saved
        // here is the one in use before the close-up.
        if(CameraZoomKey==true){
            PreCameraPos = this.transform.position;
            PreCameraRot = this.transform.rotation.eulerAngles;
        }
        SideBtns.SetActive(false);
        BackBtn.SetActive(true);
    }

    /// <summary>
    /// Arrow keys add -1 or 1 to CameraPos and wrap it: 3 + 1 = 4 becomes 0, and 0 - 1 = -1 becomes
    /// 3. Key 0 leaves CameraPos as it is and goes back one zoom level.
    /// </summary>
    public void PushFootBtns(int key){//key==0:戻る　-1:足元左矢印 1:足元右矢印
        CameraPos += key;
        if(CameraPos==4){
            CameraPos = 0;
        }
        if(CameraPos==-1){
            CameraPos = 3;
        }

        if(key==0){
            // From a close-up, restores the saved pose and returns early, so the first-level zoom
            // flags stay set and IdoNum is not incremented.
            if(CameraZoomKey==true){
                this.transform.position = PreCameraPos;
                this.transform.rotation = Quaternion.Euler(PreCameraRot.x, PreCameraRot.y, PreCameraRot.z);
                // 80 is the normal FOV; close-ups and the Hakari zoom set 40.
                Camera.main.fieldOfView = 80;
                CameraZoomKey = false;
                KeyBoxObj.GetComponent<BoxCollider>().enabled = true;
                SafePassObj.GetComponent<BoxCollider>().enabled = true;
                LockerPassObj.GetComponent<BoxCollider>().enabled = true;
                TanaDoorObj[0].GetComponent<BoxCollider>().enabled = true;
                return;
            }else{
                // Leaving first-level zoom clears every zoom flag and turns the colliders disabled
                // by the zooms back on, then falls through to the switch below, which snaps the
                // camera back to the current standing view.
                DoorZoomKey = false;
                ShelfDownZoomKey = false;
                ShelfUpZoomKey = false;
                TanaZoomKey = false;
                TableZoomKey = false;
                LockerZoomKey = false;
                if(HakariZoomKey==true){
                    Camera.main.fieldOfView = 80;
                    HakariZoomKey = false;
                }    
                SafeZoomKey = false;

                SafeObj.GetComponent<BoxCollider>().enabled = true;
                TanaObj.GetComponent<BoxCollider>().enabled = true;
                LockerObj.GetComponent<BoxCollider>().enabled = true;
                ShelfUpObj.GetComponent<BoxCollider>().enabled = true;
                TableObj.GetComponent<BoxCollider>().enabled = true;
                

                SideBtns.SetActive(true);
                BackBtn.SetActive(false);
            }
        }


        switch(CameraPos){
            case 0:
                this.transform.position = new Vector3(0.1f, 2.0f, -4.1f);
                this.transform.rotation = Quaternion.Euler(14.8f,0,0);
                break;
            case 1:
                this.transform.position = new Vector3(2.7f, 2.0f, -1.2f);
                this.transform.rotation = Quaternion.Euler(14.8f,-90f,0);
                break;
            case 2:
                this.transform.position = new Vector3(0.3f, 2.0f, 1.4f);
                this.transform.rotation = Quaternion.Euler(14.8f,180f,0);               
                break;

            case 3:
                this.transform.position = new Vector3(-2.5f, 2.0f, -1.3f);
                this.transform.rotation = Quaternion.Euler(14.8f, 90f, 0);
                break;
            default:
                break;
        }
        // The Tana collider is off in view 1 and on in view 3; views 0 and 2 keep its last state.
        if(CameraPos==1){
            TanaObj.GetComponent<BoxCollider>().enabled = false;
        }
        if(CameraPos==3){
            TanaObj.GetComponent<BoxCollider>().enabled = true;
        }

        IdoNum++;
    }

    public void FootBtnSe(){
        GetComponent<AudioSource>().PlayOneShot(BtnClip);
    }

    

    /// <summary>
    /// All four cases do the same thing: add one to the dial, wrap 10 to 0 and show the material
    /// for that digit.
    /// </summary>
    private void TapKeyBoxPassBtn(int key){
        switch(key){
            case 0:
                KeyBoxPassNum[key] += 1;
                if(KeyBoxPassNum[key]==10){
                    KeyBoxPassNum[key] = 0;
                }
                KeyBoxPassObj[key].GetComponent<MeshRenderer>().material = KeyBoxPassMaterial[KeyBoxPassNum[key]];
                break;
            case 1:
                KeyBoxPassNum[key] += 1;
                if(KeyBoxPassNum[key]==10){
                    KeyBoxPassNum[key] = 0;
                }
                KeyBoxPassObj[key].GetComponent<MeshRenderer>().material = KeyBoxPassMaterial[KeyBoxPassNum[key]];
                break;
            case 2:
                KeyBoxPassNum[key] += 1;
                if(KeyBoxPassNum[key]==10){
                    KeyBoxPassNum[key] = 0;
                }
                KeyBoxPassObj[key].GetComponent<MeshRenderer>().material = KeyBoxPassMaterial[KeyBoxPassNum[key]];
                break;
            case 3:
                KeyBoxPassNum[key] += 1;
                if(KeyBoxPassNum[key]==10){
                    KeyBoxPassNum[key] = 0;
                }
                KeyBoxPassObj[key].GetComponent<MeshRenderer>().material = KeyBoxPassMaterial[KeyBoxPassNum[key]];
                break;
        }
        GetComponent<AudioSource>().PlayOneShot(KachiClip);

        // Checked after every turn; from the starting zeros the dials need 1, 4, 4 and 6 taps.
        // Unlike the other locks it does not call PushFootBtns(0), so the camera stays in the
        // close-up.
        if(KeyBoxPassNum[0]==1 && KeyBoxPassNum[1]==4 && KeyBoxPassNum[2]==4 && KeyBoxPassNum[3]==6){
            KeyBoxClose.SetActive(false);
            KeyBoxOpen.SetActive(true);
            PlayerPrefs.SetInt("OpenKeyBox", 1);
        }
        
    }

    private void TapSafePassBtn(int key){
        // Wraps 4 to 0, giving four positions per column.
        SafePassNum[key]++;
        if(SafePassNum[key]==4){
            SafePassNum[key] = 0;
        }

        switch(SafePassNum[key]){
            case 0:
                // The bar's offset is (scale - 1) / 2, so its bottom stays at -0.5: -0.375 - 0.25
                // / 2 = -0.5, and at full scale 1 the offset is 0.
                SafePassBlack[key].transform.localPosition = new Vector3(0f, -0.375f, 0f);
                SafePassBlack[key].transform.localScale = new Vector3(1.01f, 0.25f, 1.01f);
                break;
            case 1:
                SafePassBlack[key].transform.localPosition = new Vector3(0f, -0.242f, 0f);
                SafePassBlack[key].transform.localScale = new Vector3(1.01f, 0.517f, 1.01f);
                break;
            case 2:
                SafePassBlack[key].transform.localPosition = new Vector3(0f, -0.123f, 0f);
                SafePassBlack[key].transform.localScale = new Vector3(1.01f, 0.754f, 1.01f);
                break;
            case 3:
                SafePassBlack[key].transform.localPosition = new Vector3(0f, 0f, 0f);
                SafePassBlack[key].transform.localScale = new Vector3(1.01f, 1, 1.01f);
                break;
        }
        GetComponent<AudioSource>().PlayOneShot(KachiClip);

        // On a match the camera first leaves the close-up, then the closed door is swapped for
        // SafeDoorObj[1], which must be tapped to open and save.
        if(SafePassNum[0]==2 && SafePassNum[1]==1 && SafePassNum[2]==0 && SafePassNum[3]==3){
            PushFootBtns(0);
            SafeDoorObj[0].SetActive(false);
            SafeDoorObj[1].SetActive(true);

        }
    }
    
    private void TapLockerPassBtn(int key){
        LockerPassNum[key]++;
        // Wraps 11 to 0, so each dial steps through all eleven letters.
        if(LockerPassNum[key]==11){
            LockerPassNum[key] = 0;
        }
        LockerPassTextObj[key].GetComponent<TextMesh>().text = LockerPassChar[LockerPassNum[key]];
        GetComponent<AudioSource>().PlayOneShot(KachiClip);

        // Indices 2, 0, 10 and 4 show LockerPassChar entries C, A, K and E. On a match the Bottle
        // (item 3) leaves the inventory and the open state is saved.
        if(LockerPassNum[0]==2 && LockerPassNum[1]==0 && LockerPassNum[2]==10 && LockerPassNum[3]==4){
            PushFootBtns(0);
            LockerDoorObj[0].SetActive(false);
            LockerDoorObj[1].SetActive(true);

            DeleteItemListItem(3);
            PlayerPrefs.SetInt("OpenLocker", 1);
        }
        
    }

    /// <summary>
    /// Works as a shift register of the last six presses. A match needs, oldest to newest, 0, 3, 0,
    /// 2, 1, 1; from a fresh all-zero array the first 0 is already in place, so pressing 3, 0, 2,
    /// 1, 1 opens it.
    /// </summary>
    private void TapTanaPassBtn(int key){
        TanaPassBtnObj[key].GetComponent<Animator>().SetTrigger("Push");
        TanaPassNum[5] = TanaPassNum[4];
        TanaPassNum[4] = TanaPassNum[3];
        TanaPassNum[3] = TanaPassNum[2];
        TanaPassNum[2] = TanaPassNum[1];
        TanaPassNum[1] = TanaPassNum[0];
        TanaPassNum[0] = key;
        GetComponent<AudioSource>().PlayOneShot(KachiClip);

        if(TanaPassNum[0]==1 && TanaPassNum[1]==1 && TanaPassNum[2]==2 && TanaPassNum[3]==0 && TanaPassNum[4]==3 && TanaPassNum[5]==0){
            // Set before PushFootBtns(0) so that later TanaDoorTop taps open the door instead of
            // zooming; Hint1 (item 1) is also removed from the inventory.
            TanaTopOpenFlag = true;

            PushFootBtns(0);
            TanaDoorObj[0].SetActive(false);
            TanaDoorObj[1].SetActive(true);

            DeleteItemListItem(1);
            PlayerPrefs.SetInt("OpenTanaTop", 1);
        }
    }

    private void ShowGameMessage(string txt){
        // Turning the wrapper off and on re-enables it even when a message is already shown, so
        // its components get a fresh enable for each new message.
        GameMessageWrap.SetActive(false);
        GameMessageWrap.SetActive(true);
        GameMessageText.GetComponent<Text>().text = txt;
    }
}
