// The start: Unity's part and no more. It loads the room, calls Start and Update,
// turns typed lines into taps and button presses, and prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Drives the room from the console; the fields below hold the state that Load sets up and that
/// Play and PrintChanges share.
/// </summary>
public static class Program {

    public static MainStage Stage;
    /// <summary>
    /// Holds Stage first and then the StoryManager, and Call runs each method in that order.
    /// </summary>
    private static MonoBehaviour[] Behaviours;
    /// <summary>
    /// Holds each object made through Make; only these are snapshotted and compared by
    /// PrintChanges.
    /// </summary>
    private static List<GameObject> Objects = new List<GameObject>();
    /// <summary>
    /// Keeps the last printed State of each object in Objects, so PrintChanges needs an entry for
    /// every one of them.
    /// </summary>
    private static Dictionary<GameObject, string[]> Shown = new Dictionary<GameObject, string[]>();

    public static void Main () {
        Load();
        string line;
        //部屋のシーンを出るとカメラもなくなる
        while(Camera.main != null && (line = Console.ReadLine()) != null){
            Play(line.Trim());
        }
    }

    //シーン"MainStage"にあるものを作ってつなぎ、Startを呼ぶ
    public static void Load () {
        // Drops every object not kept by DontDestroyOnLoad, so a repeated Load starts from
        // nothing; Objects and Shown are then cleared to match.
        SceneManager.LoadScene("MainStage");
        Objects.Clear();
        Shown.Clear();

        GameObject cam = Make("Main Camera");
        cam.AddComponent<Camera>().fieldOfView = 80;
        cam.AddComponent<AudioSource>();
        Stage = cam.AddComponent<MainStage>();
        StoryManager story = cam.AddComponent<StoryManager>();
        Behaviours = new MonoBehaviour[]{Stage, story};
        Make("EventSystem").AddComponent<EventSystem>();

        //TapObjでタップできるもの：レイヤー8、部屋のずっと前に一列
        List<string> taps = new List<string>{"Door","ShelfDown","ShelfUp","HakariUkeItem","KeyBox","USBBox","USBBoxOpen",
            "Board","Tana","TanaDoorTop","TanaDoorTopOpen","TanaDoorBottom","Locker","LockerPass","LockerDoorOpen1",
            "LockerHint","Hakari","Table","PC","Bottle","Safe","SafePass","SafeDoorOpen1","Scissors","HintPanel1",
            "BottleOpener","Broom","Driver","USB","HakariInScissors","HakariInDriver","HakariInBottleOpener","DoorKey"};
        // Adds digits 0 to 3 to each pad name, e.g. KeyBoxPassBtn0 to KeyBoxPassBtn3: 16 more
        // taps, 49 in all.
        foreach(string pass in new[]{"KeyBoxPassBtn","SafePassBtn","LockerPassBtn","TanaPassBtn"}){
            for(int i=0; i<4; i++){
                taps.Add(pass + i);
            }
        }
        for(int i=0; i<taps.Count; i++){
            GameObject obj = Make(taps[i]);
            obj.layer = 8;
            obj.AddComponent<BoxCollider>();
            // Boxes keep localScale 1 and sit 2 apart along x at z 100, so they never overlap, and
            // a ray from the camera at the origin toward an object's own position hits its box;
            // e.g. Board, eighth in the list, sits at (14, 0, 100).
            obj.transform.position = new Vector3(i * 2, 0, 100);
        }

        string[] itemNames = {"Scissors","Hint1","BottleOpener","Bottle","Broom","HakariUkeItem","Driver","USB","DoorKey"};
        Stage.ItemSprites = itemNames.Select(n => new Sprite { name = n }).ToArray();
        Stage.ItemNullSprite = new Sprite { name = "ItemNull" };
        // Names the materials 0 to 9, so a pad's material change prints as a digit.
        Stage.KeyBoxPassMaterial = Enumerable.Range(0, 10).Select(n => new Material { name = n.ToString() }).ToArray();
        Stage.BtnClip = new AudioClip { name = "BtnClip" };
        Stage.KachiClip = new AudioClip { name = "KachiClip" };
        Stage.GetItemClip = new AudioClip { name = "GetItemClip" };

        Stage.SideBtns = Make("SideBtns");
        Stage.BackBtn = Make("BackBtn");
        // These Find calls work only because the taps loop made these objects and they are still
        // active; they must run before the hiding loop below, since Find skips inactive objects.
        Stage.KeyBoxObj = GameObject.Find("KeyBox");
        Stage.SafeObj = GameObject.Find("Safe");
        Stage.SafePassObj = GameObject.Find("SafePass");
        Stage.TanaObj = GameObject.Find("Tana");
        Stage.LockerObj = GameObject.Find("Locker");
        Stage.LockerPassObj = GameObject.Find("LockerPass");
        Stage.ShelfUpObj = GameObject.Find("ShelfUp");
        Stage.TableObj = GameObject.Find("Table");

        // Makes ItemBtn0 to ItemBtn4 as new objects, each starting with the empty-slot sprite.
        Stage.ItemBtn = Numbered("ItemBtn", 5);
        for(int i=0; i<5; i++){
            Stage.ItemBtn[i].AddComponent<Image>().sprite = Stage.ItemNullSprite;
            Stage.ItemBtn[i].transform.position = new Vector3(i, -1, 0);
        }
        Stage.ItemBtnWrap = Make("ItemBtnWrap");
        Stage.ItemBtnWrap.transform.position = new Vector3(-100, -100, -100);
        Stage.ItemModal = Make("ItemModal");
        Stage.ModalItemImg = Make("ModalItemImg");
        Stage.ModalItemImg.AddComponent<Image>();
        Stage.FootBtns = Make("FootBtns");
        // Slots follow itemNames, except that the second slot is the HintPanel1 tap object.
        Stage.ItemObj = Find("Scissors", "HintPanel1", "BottleOpener", "Bottle", "Broom", "HakariUkeItem", "Driver", "USB", "DoorKey");

        // Reuses the four KeyBoxPassBtn tap objects made above, so these pad buttons can be
        // tapped; each starts on material 0.
        Stage.KeyBoxPassObj = Numbered("KeyBoxPassBtn", 4);
        foreach(GameObject obj in Stage.KeyBoxPassObj){
            obj.AddComponent<MeshRenderer>().material = Stage.KeyBoxPassMaterial[0];
        }
        Stage.KeyBoxOpen = Make("KeyBoxOpen");
        Stage.KeyBoxClose = Make("KeyBoxClose");
        Stage.USBBoxObj = Find("USBBox", "USBBoxOpen");

        Stage.SafePassBlack = Numbered("SafePassBlack", 4);
        foreach(GameObject obj in Stage.SafePassBlack){
            obj.transform.localPosition = new Vector3(0f, -0.375f, 0f);
            obj.transform.localScale = new Vector3(1.01f, 0.25f, 1.01f);
        }
        // Only the middle state, SafeDoorOpen1, is a tap object; the closed door and the second
        // open door are plain objects.
        Stage.SafeDoorObj = new[]{Make("SafeDoor"), GameObject.Find("SafeDoorOpen1"), Make("SafeDoorOpen2")};

        Stage.LockerPassTextObj = Numbered("LockerPassText", 4);
        foreach(GameObject obj in Stage.LockerPassTextObj){
            obj.AddComponent<TextMesh>().text = "A";
        }
        Stage.LockerDoorObj = new[]{Make("LockerDoor"), GameObject.Find("LockerDoorOpen1"), Make("LockerDoorOpen2")};

        Stage.TanaPassBtnObj = Numbered("TanaPassBtn", 4);
        foreach(GameObject obj in Stage.TanaPassBtnObj){
            obj.AddComponent<Animator>();
        }
        Stage.TanaDoorObj = new[]{GameObject.Find("TanaDoorTop"), GameObject.Find("TanaDoorTopOpen"), GameObject.Find("TanaDoorBottom"), Make("TanaDoorBottomOpen")};
        Stage.TanaHimoObj = Make("TanaHimo");

        Stage.HakariUkeObj = Make("HakariUke");
        Stage.HakariInItem = Find("HakariInDriver", "HakariInScissors", "HakariInBottleOpener");
        Stage.HakariHari = Numbered("HakariHari", 4);
        Stage.PCHintObj = Make("PCHint");

        Stage.GameMessageWrap = Make("GameMessageWrap");
        Stage.GameMessageText = Make("GameMessageText");
        Stage.GameMessageText.AddComponent<Text>();
        story.StoryPanel = Make("StoryPanel");
        story.StoryText = Make("StoryText");
        story.StoryText.AddComponent<Text>();

        //あとから出てくるものは隠しておく
        foreach(GameObject obj in new[]{Stage.BackBtn, Stage.ItemModal, Stage.GameMessageWrap, Stage.KeyBoxOpen,
                Stage.SafeDoorObj[1], Stage.SafeDoorObj[2], Stage.LockerDoorObj[1], Stage.LockerDoorObj[2],
                Stage.TanaDoorObj[1], Stage.TanaDoorObj[3], Stage.USBBoxObj[1], Stage.HakariUkeObj,
                Stage.HakariHari[0], Stage.HakariHari[1], Stage.HakariHari[2], Stage.PCHintObj, story.StoryPanel}
                .Concat(Stage.HakariInItem)){
            // Inactive objects read as hidden, can't be found by name in Play and are skipped by
            // the ray.
            obj.SetActive(false);
        }

        // Takes the baseline before Start, so the first PrintChanges lists only what Start
        // changed.
        foreach(GameObject obj in Objects){
            Shown[obj] = State(obj);
        }
        Call("Start");
        PrintChanges();
    }

    //MainStageのpublicメソッド名ならボタンを押し、ほかはその名前のものをタップする
    public static void Play (string line) {
        if(line.Length == 0){
            return;
        }
        string[] words = line.Split(' ');
        // DeclaredOnly keeps inherited members such as StartCoroutine from being taken as buttons.
        MethodInfo button = typeof(MainStage).GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
        if(button != null){
            int key = 0;
            // A method with a parameter takes the second word as an int, e.g. a method name
            // followed by 3 passes 3; a missing or non-numeric word prints a message and nothing
            // runs. Extra words after a parameterless method are ignored.
            if(button.GetParameters().Length > 0 && (words.Length < 2 || !int.TryParse(words[1], out key))){
                Console.WriteLine(words[0] + " needs a whole number");
                return;
            }
            Invoke(button, Stage, button.GetParameters().Length > 0 ? new object[]{key} : null);
        }else{
            // The whole line is the name, so names with spaces still work; a hidden object is not
            // found.
            GameObject target = GameObject.Find(line);
            if(target == null){
                Console.WriteLine(line + ": nothing by that name is on screen");
                return;
            }
            // Points at the object's own position and holds the button-up flag for exactly one
            // Update, then clears it so later frames see no tap.
            Input.mousePosition = target.transform.position;
            Input.SetMouseButtonUp(true);
            Call("Update");
            Input.SetMouseButtonUp(false);
        }
        // Once a scene change has removed the camera, nothing is printed and Main's loop ends.
        if(Camera.main != null){
            PrintChanges();
        }
    }

    private static GameObject Make (string name) {
        GameObject obj = new GameObject(name);
        Objects.Add(obj);
        return obj;
    }

    private static GameObject[] Find (params string[] names) {
        return names.Select(GameObject.Find).ToArray();
    }

    /// <summary>
    /// Takes the active object named name0, name1 and so on where one exists, and makes it
    /// otherwise.
    /// </summary>
    private static GameObject[] Numbered (string name, int count) {
        return Enumerable.Range(0, count).Select(i => GameObject.Find(name + i) ?? Make(name + i)).ToArray();
    }

    //Unityと同じく、スクリプトの例外はログに出して続ける
    private static void Invoke (MethodInfo method, object target, object[] args) {
        try {
            method.Invoke(target, args);
        } catch(TargetInvocationException e) {
            Console.WriteLine(e.InnerException);
        }
    }

    private static void Call (string name) {
        foreach(MonoBehaviour behaviour in Behaviours){
            // NonPublic also finds private Start or Update; a behaviour without the method is
            // skipped.
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(method != null){
                Invoke(method, behaviour, null);
            }
        }
    }

    //画面に見えるもの：表示、位置、向き、視野角、文字、スプライト、マテリアル
    private static string[] State (GameObject obj) {
        Camera camera = obj.GetComponent<Camera>();
        Text text = obj.GetComponent<Text>();
        TextMesh textMesh = obj.GetComponent<TextMesh>();
        Image image = obj.GetComponent<Image>();
        MeshRenderer renderer = obj.GetComponent<MeshRenderer>();
        // Each entry keeps a fixed index so PrintChanges can compare entry by entry, and a missing
        // component leaves null on both sides. An object counts as shown only when Find returns
        // this very object: active and the first of that name.
        return new[]{
            GameObject.Find(obj.name) == obj ? "shown" : "hidden",
            "position " + obj.transform.position,
            "rotation " + obj.transform.rotation.eulerAngles,
            "localPosition " + obj.transform.localPosition + " localScale " + obj.transform.localScale,
            camera == null ? null : "fieldOfView " + camera.fieldOfView,
            text == null ? null : "text " + text.text,
            textMesh == null ? null : "text " + textMesh.text,
            image == null ? null : "sprite " + image.sprite?.name,
            renderer == null ? null : "material " + renderer.material?.name,
        };
    }

    private static void PrintChanges () {
        foreach(GameObject obj in Objects){
            string[] now = State(obj);
            for(int i=0; i<now.Length; i++){
                // Prints only entries that changed, e.g. "Door: hidden" after Door is deactivated.
                if(now[i] != Shown[obj][i]){
                    Console.WriteLine(obj.name + ": " + now[i]);
                }
            }
            Shown[obj] = now;
        }
    }
}
