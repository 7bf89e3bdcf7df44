/*
 * Drives the tip, check and short-message windows through OManager0.Confirm, clicks their buttons
 * with a synthetic pointer event, and then checks labels, parent roots, visibility and how often
 * the callbacks ran. Each test first instantiates the UIRoot prefab, whose roots the windows are
 * expected to sit under, and initializes the text table with null. The message test also pumps
 * frames so that its closing tween can finish.
 */
using System.Collections.Generic;
using Origami;
using RENNOTIA;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DialogTests : TestBase
{
    public DialogTests()
    {
        Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
        OText.InitDict_public(null);
    }

    static void Click(UI_Btn0 b)
    {
        // Sends the click straight to the button's handler, so no input system or raycast is
        // involved.
        b._btn.OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void Tip_ShowsTextAndLabel_ButtonClosesAndRunsOnce_SecondTipReuses()
    {
        int n = 0;
        // With false the close button is hidden. The callback runs on the first check click only,
        // and a second click on the closed window does nothing.
        OManager0.Confirm.Tip("hello", () => n++, false);
        NWConfirm_Tip w = NWConfirm_Tip.I;
        Assert.Same(UIRoot.I.Root_Top0, w._t.parent);
        Assert.Equal("hello", w._lblTip.Text);
        Assert.Equal("确认", w._lblCheck.Text);
        Assert.False(w._btnClose.Active);

        Click(w._btnCheck);
        Assert.False(w._g.activeSelf);
        Assert.Equal(1, n);
        Click(w._btnCheck);
        Assert.Equal(1, n);

        OManager0.Confirm.Tip("again", "OK");
        Assert.Same(w, NWConfirm_Tip.I);
        Assert.True(w._g.activeSelf);
        Assert.Equal("again", w._lblTip.Text);
        Assert.Equal("OK", w._lblCheck.Text);
        Assert.True(w._btnClose.Active);
        Click(w._btnClose);
        Assert.False(w._g.activeSelf);
    }

    [Fact]
    public void Check_ThreeForms_RunTheirActionOnce_AndComeOnTop()
    {
        int ok = 0, no = 0;
        OManager0.Confirm.Check("q1", () => ok++, () => no++);
        NWConfirm_Check w = NWConfirm_Check.I;
        Assert.Same(UIRoot.I.Root_Net, w._t.parent);
        // The check window sits under Root_Net with a fixed sorting order, and the two-argument
        // form uses the default OK and NO labels.
        Assert.Equal(12000, w.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(new[] { "q1", "确认", "退出" }, new[] { w._lblTip.Text, w._lblOK.Text, w._lblNO.Text });
        Click(w._btnOK);
        Assert.False(w._g.activeSelf);
        Assert.Equal((1, 0), (ok, no));

        // A sibling added after the window checks that opening again moves the window to the last
        // sibling index.
        new GameObject("other").transform.SetParent(UIRoot.I.Root_Net);
        OManager0.Confirm.Check("q2", "Yes", () => ok++, () => no++);
        Assert.Equal(UIRoot.I.Root_Net.childCount - 1, w._t.GetSiblingIndex());
        Assert.Equal(new[] { "q2", "Yes", "退出" }, new[] { w._lblTip.Text, w._lblOK.Text, w._lblNO.Text });
        Click(w._btnNO);
        // The second NO click does nothing, because the first one already closed the window.
        Click(w._btnNO);
        Assert.Equal((1, 1), (ok, no));

        OManager0.Confirm.Check("q3", "Y", "N", () => ok++, () => no++);
        Assert.Equal(new[] { "Y", "N" }, new[] { w._lblOK.Text, w._lblNO.Text });
        // The close button counts as NO and runs the NO action.
        Click(w._btnClose);
        Assert.False(w._g.activeSelf);
        Assert.Equal((1, 2), (ok, no));
    }

    [Fact]
    public void Msg_ShowsTextAndClosesWhenScaleTweenEnds()
    {
        // The keyed template is formatted with the arguments; without arguments the raw template
        // is shown as is.
        OText.DictStringData["t@1"] = "第{0}关";
        OManager0.Confirm.MsgByKey("t@1", 3);
        NWMsg_Mini w = NWMsg_Mini.I;
        Assert.Same(UIRoot.I.Root_Tip, w._t.parent);
        Assert.Equal("第3关", w._lblTip.Text);
        // The message is still visible after one frame; after 100 more frames at the 0.05 step its
        // scale tween has ended and the window is closed.
        Frames(1);
        Assert.True(w._g.activeSelf);
        Frames(100, 0.05f);
        Assert.False(w._g.activeSelf);

        // 无参数时不做 Format
        OManager0.Confirm.MsgByKey("t@1");
        Assert.Equal("第{0}关", w._lblTip.Text);
        Assert.True(w._g.activeSelf);
        OManager0.Confirm.Msg("plain");
        Assert.Equal("plain", w._lblTip.Text);
    }

    [Fact]
    public void Text_MissingKeyGivesEmptyAndLogsError()
    {
        // Each missing key returns an empty string and logs one error that names the key.
        _errors.Clear();
        Assert.Equal("", OManager0.Text.GetByKey("no@1"));
        Assert.Equal("", OManager0.Text.GetByKey_Format("no@2", 1));
        Assert.Equal(2, _errors.Count);
        Assert.Contains("no@2", _errors[1]);
    }
}
