/*
 * Plays the example room through RoomTest's Reload and Play and checks the lines the game writes:
 * objects shown or hidden, the item bar's sprites, camera position and field of view, messages,
 * and the ints saved in PlayerPrefs. Each test starts from empty saves and a fresh room, and the
 * state left by one Play call carries into the next within the same test.
 */
using UnityEngine;
using Xunit;

public class JobTests : RoomTest {

    [Fact]
    public void StartRestoresSavedProgress () {
        // These thirteen keys set to 1 stand for progress from an earlier run; SetInt writes the
        // file at each call, so the Start run by Reload reads them all back.
        foreach(string key in new[]{"Bottle", "Broom", "HakariUkeItem", "Driver", "USB", "OpenSafe", "OpenTanaBottom", "OpenLocker",
                "SetHakariUke", "OpenTanaTop", "OpenUSBBox", "SetUSB", "OpenKeyBox"}){
            PlayerPrefs.SetInt(key, 1);
        }
        string screen = Reload();
        // Of the saved pickups only Driver is expected still in the bar, at slot 0, with no sprite
        // drawn in slot 1.
        Assert.Contains("ItemBtn0: sprite Driver", screen);
        Assert.DoesNotContain("ItemBtn1: sprite", screen);
        foreach(string gone in new[]{"Bottle", "Broom", "HakariUkeItem", "Driver", "USB", "SafeDoor", "TanaDoorBottom", "LockerDoor", "USBBox", "KeyBoxClose"}){
            Assert.Contains(gone + ": hidden", screen);
        }
        foreach(string shown in new[]{"SafeDoorOpen2", "TanaDoorBottomOpen", "LockerDoorOpen2", "HakariUke", "PCHint", "KeyBoxOpen"}){
            Assert.Contains(shown + ": shown", screen);
        }
        Assert.Contains("TanaDoorTopOpen: shown", Play("TanaDoorTop"));
    }

    [Fact]
    public void FootArrowsTurnAmongTheWallsAndBackLeavesOneZoomLevel () {
        // From the starting wall, -1 turns one way and 1 turns back, each move printing the
        // camera's new position.
        Assert.Contains("Main Camera: position (-2.5, 2, -1.3)", Play("PushFootBtns -1"));
        Assert.Contains("Main Camera: position (0.1, 2, -4.1)", Play("PushFootBtns 1"));

        Play("ShelfDown", "KeyBox");
        // Back from the key box zoom returns to the shelf view, at its position and a field of
        // view of 80; BackBtn is not reported, so it stays as it was.
        string back = Play("PushFootBtns 0");
        Assert.Contains("Main Camera: position (-2.34, 2.1, 1.3)", back);
        Assert.Contains("Main Camera: fieldOfView 80", back);
        Assert.DoesNotContain("BackBtn", back);
        // A second back reaches the wall view and hides BackBtn.
        back = Play("PushFootBtns 0");
        Assert.Contains("Main Camera: position (0.1, 2, -4.1)", back);
        Assert.Contains("BackBtn: hidden", back);
    }

    [Fact]
    public void FurnitureZoomsAndItsPartsZoomCloserOnlyFromIt () {
        // Only this call's output is checked, so KeyBox and Table pressed from the starting view
        // are expected to move nothing.
        Assert.DoesNotContain("Main Camera", Play("KeyBox"));
        Assert.DoesNotContain("Main Camera", Play("Table"));
        Assert.Contains("Main Camera: position (-2.34, 2.1, 1.3)", Play("ShelfDown"));
        Assert.Contains("Main Camera: fieldOfView 40", Play("KeyBox"));
        // Two backs leave the key box and shelf, one turn reaches the table's wall, and Table then
        // zooms to it.
        Assert.Contains("Main Camera: position (-1.094, 1.843, -2.41)", Play("PushFootBtns 0", "PushFootBtns 0", "PushFootBtns 1", "Table"));
    }

    [Fact]
    public void ItemsGoIntoTheBarAndASecondPressShowsOne () {
        string screen = Play("Scissors", "BottleOpener");
        Assert.Contains("Scissors: hidden", screen);
        Assert.Contains("ItemBtn0: sprite Scissors", screen);
        Assert.Contains("ItemBtn1: sprite BottleOpener", screen);

        // The first press selects slot 0, moving ItemBtnWrap to (0, -1, 0) without the modal; a
        // second press on the same slot opens the modal with that slot's sprite.
        screen = Play("PushItemBtn 0");
        Assert.Contains("ItemBtnWrap: position (0, -1, 0)", screen);
        Assert.DoesNotContain("ItemModal", screen);
        screen = Play("PushItemBtn 0");
        Assert.Contains("ItemModal: shown", screen);
        Assert.Contains("ModalItemImg: sprite Scissors", screen);
        Assert.Contains("ItemModal: hidden", Play("ItemModalCloseBtn"));
    }

    [Fact]
    public void KeyBoxOpensWithItsCodeAndGivesTheDoorKey () {
        // KeyBoxCode zooms to the box and presses its four buttons 1, 4, 4 and 6 times; that count
        // opens the box and saves OpenKeyBox.
        Assert.Contains("KeyBoxOpen: shown", Play(KeyBoxCode));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenKeyBox", 0));
        Assert.Contains("ItemBtn0: sprite DoorKey", Play("DoorKey"));
    }

    [Fact]
    public void SafeUnlocksWithItsBarsAndOpens () {
        // The safe takes presses only after its zoom and pass panel: button 0 twice, 1 once, 3
        // three times.
        string screen = Play("Safe", "SafePass", "SafePassBtn0*2", "SafePassBtn1", "SafePassBtn3*3");
        Assert.Contains("SafePassBlack0: localPosition (0, -0.123, 0) localScale (1.01, 0.754, 1.01)", screen);
        Assert.Contains("SafeDoorOpen1: shown", screen);
        Assert.Contains("SafeDoorOpen2: shown", Play("SafeDoorOpen1"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenSafe", 0));
    }

    [Fact]
    public void LockerUnlocksWithCakeAndTakesTheBottle () {
        // With the opener already in slot 0, the bottle can be taken and lands in slot 1.
        Assert.Contains("ItemBtn1: sprite Bottle", Play("BottleOpener", "PushFootBtns 1", "Table", "Bottle"));
        string screen = Play("PushFootBtns 0", "Locker", "LockerPass", "LockerPassBtn0*2", "LockerPassBtn2*10", "LockerPassBtn3*4");
        Assert.Contains("LockerPassText2: text K", screen);
        Assert.Contains("LockerDoorOpen1: shown", screen);
        // Slot 1 is expected empty (ItemNull) once the locker opens.
        Assert.Contains("ItemBtn1: sprite ItemNull", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenLocker", 0));
        Assert.Contains("LockerDoorOpen2: shown", Play("LockerDoorOpen1"));
    }

    [Fact]
    public void ShelfButtonsOpenTheTopDoorAndScissorsFreeTheBottomOne () {
        // With HintPanel1 taken, buttons 0, 3, 0, 2, 1, 1 open the top door, after which slot 0 is
        // expected to show ItemNull.
        string screen = Play("HintPanel1", "Tana", "TanaPassBtn0", "TanaPassBtn3", "TanaPassBtn0", "TanaPassBtn2", "TanaPassBtn1", "TanaPassBtn1");
        Assert.Contains("TanaDoorTopOpen: shown", screen);
        Assert.Contains("ItemBtn0: sprite ItemNull", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenTanaTop", 0));

        // With Scissors taken, the first press on the bottom door hides TanaHimo and the second
        // opens the door.
        Assert.Contains("TanaHimo: hidden", Play("Scissors", "TanaDoorBottom"));
        Assert.Contains("TanaDoorBottomOpen: shown", Play("TanaDoorBottom"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenTanaBottom", 0));
    }

    [Fact]
    public void BroomReachesThePlateAndTheOpenerTheBottle () {
        // The plate is reached only with the broom taken and the view moved down, then up the
        // shelf.
        Assert.Contains("ItemBtn0: sprite HakariUkeItem", Play("Broom", "ShelfDown", "ShelfUp", "HakariUkeItem"));
        // Without the opener the bottle stays; once the opener is taken, the next press takes it.
        Assert.DoesNotContain("Bottle: hidden", Play("PushFootBtns 0", "PushFootBtns 1", "Table", "Bottle"));
        Assert.Contains("Bottle: hidden", Play("BottleOpener", "Bottle"));
    }

    [Fact]
    public void ScaleTakesThePlateThenWeighsAnItem () {
        // Two presses on the scale, with the plate in the bar, show the plate set and save
        // SetHakariUke.
        Assert.Contains("HakariUke: shown", Play("Scissors", "Broom", "ShelfDown", "ShelfUp", "HakariUkeItem", "PushFootBtns 0", "Hakari", "Hakari"));
        Assert.Equal(1, PlayerPrefs.GetInt("SetHakariUke", 0));

        // Selecting the scissors and pressing the scale puts them on it, emptying slot 0; taking
        // them back refills slot 0 and changes the shown HakariHari.
        string screen = Play("PushItemBtn 0", "Hakari");
        Assert.Contains("HakariInScissors: shown", screen);
        Assert.Contains("HakariHari1: shown", screen);
        Assert.Contains("ItemBtn0: sprite ItemNull", screen);
        screen = Play("HakariInScissors");
        Assert.Contains("ItemBtn0: sprite Scissors", screen);
        Assert.Contains("HakariHari3: shown", screen);

        //バーがいっぱいなら、はかりの上の物はそのまま残る
        Play("PushItemBtn 0", "Hakari", "HintPanel1", "BottleOpener", "Driver", "USB", "PushFootBtns 0");
        Play(KeyBoxCode);
        screen = Play("DoorKey", "HakariInScissors");
        Assert.Contains("GameMessageText: text これ以上は持ちきれない", screen);
        Assert.DoesNotContain("HakariInScissors: hidden", screen);
    }

    [Fact]
    public void DriverOpensTheUSBBoxAndTheUSBShowsThePCHint () {
        // With Driver taken, the second press on USBBox opens it.
        Assert.Contains("USBBoxOpen: shown", Play("Driver", "ShelfDown", "USBBox", "USBBox"));
        Assert.Contains("USBBoxOpen: hidden", Play("USBBoxOpen"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenUSBBox", 0));
        // The USB, carried back to the table's wall by two backs and one turn and used on the PC,
        // shows the hint and saves SetUSB.
        Assert.Contains("PCHint: shown", Play("USB", "PushFootBtns 0", "PushFootBtns 0", "PushFootBtns 1", "Table", "PC"));
        Assert.Equal(1, PlayerPrefs.GetInt("SetUSB", 0));
    }

    [Fact]
    public void DoorKeyAtTheZoomedDoorShowsTheClearText () {
        Play(KeyBoxCode);
        // Holding the key is not enough: the zoomed door pressed twice with no item selected shows
        // no story panel.
        Assert.DoesNotContain("StoryPanel", Play("DoorKey", "Scissors", "PushFootBtns 0", "PushFootBtns 0", "Door", "Door"));
        string screen = Play("PushItemBtn 0", "Door");
        Assert.Contains("StoryPanel: shown", screen);
        Assert.Contains("StoryText: text ついに部屋から脱出できた！", screen);
    }

    [Fact]
    public void HomeButtonFadesToTheTitle () {
        string screen = Play("PushHomeBtn");
        Assert.Contains("AudioSource: BtnClip", screen);
        Assert.Contains("Scene: Title", screen);
        // LoadScene ends every object not kept by DontDestroyOnLoad, so no camera is left and
        // Camera.main is null.
        Assert.Null(Camera.main);
    }

    [Fact]
    public void TestButtonDeletesSavedProgress () {
        Play("Scissors", "PushTest2Btn");
        // Reload's output no longer mentions Scissors, so the taken scissors are not restored.
        Assert.DoesNotContain("Scissors", Reload());
    }

    [Fact]
    public void FootButtonSoundPlaysBtnClip () {
        Assert.Contains("AudioSource: BtnClip", Play("FootBtnSe"));
    }
}
