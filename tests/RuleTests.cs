/*
 * Checks that wrong codes, a full bar and missing tools each leave the room unchanged.
 */
using Xunit;

public class RuleTests : RoomTest {

    [Fact]
    public void WrongCodesLeaveTheLocksShut () {
        // Each code is one press off the right one: key box button 3 five times instead of six,
        // safe button 3 twice instead of three, locker button 3 three times instead of four, and
        // the shelf's last press button 2 instead of 1; two backs between locks return to the wall
        // view.
        string screen = Play("ShelfDown", "KeyBox", "KeyBoxPassBtn0", "KeyBoxPassBtn1*4", "KeyBoxPassBtn2*4", "KeyBoxPassBtn3*5",
            "PushFootBtns 0", "PushFootBtns 0", "Safe", "SafePass", "SafePassBtn0*2", "SafePassBtn1", "SafePassBtn3*2",
            "PushFootBtns 0", "PushFootBtns 0", "Locker", "LockerPass", "LockerPassBtn0*2", "LockerPassBtn2*10", "LockerPassBtn3*3",
            "PushFootBtns 0", "PushFootBtns 0", "Tana", "TanaPassBtn0", "TanaPassBtn3", "TanaPassBtn0", "TanaPassBtn2", "TanaPassBtn1", "TanaPassBtn2");
        foreach(string open in new[]{"KeyBoxOpen", "SafeDoorOpen1", "LockerDoorOpen1", "TanaDoorTopOpen"}){
            Assert.DoesNotContain(open + ": shown", screen);
        }
    }

    [Fact]
    public void SixthItemIsRefused () {
        // USB is the sixth pickup, so the bar-full message appears and USB stays in the room.
        string screen = Play("Scissors", "HintPanel1", "BottleOpener", "Broom", "Driver", "USB");
        Assert.Contains("GameMessageText: text これ以上は持ちきれない", screen);
        Assert.DoesNotContain("USB: hidden", screen);
    }

    [Fact]
    public void PlateIsOutOfReachWithoutTheBroomAtTheUpperShelf () {
        Assert.Contains("GameMessageText: text 高くて手が届かない...", Play("HakariUkeItem"));
        Assert.DoesNotContain("HakariUkeItem: hidden", Play("Broom", "HakariUkeItem"));
    }

    [Fact]
    public void BottomDoorStaysTiedUntilTheStringIsCut () {
        string screen = Play("TanaDoorBottom");
        Assert.Contains("GameMessageText: text ひもで固定されている...", screen);
        Assert.DoesNotContain("TanaDoorBottomOpen", screen);
    }
}
