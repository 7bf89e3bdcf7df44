/*
 * Drives the OGUI event components by calling their EventSystems handler interfaces directly, as
 * an input module would. Every callback that fires is appended to _log, and the order is compared
 * as one joined string. The click and press tests check filtering by button, touch count and the
 * ban path, along with the static OnAllClick and OnAllPress lists. The last test checks that the
 * drag, drop, pass, scroll and select handlers forward to their events with the GameObject as
 * sender. Dispose resets the touch count and those static lists so that nothing carries over into
 * the next test.
 */
using System.Collections.Generic;
using Origami.OGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// 8: 像引擎的输入模块那样调用各处理接口
public class OGUIEventTests : TestBase
{
    readonly List<string> _log = new List<string>();

    /// <summary>
    /// Builds an event with only the button set, Left by default.
    /// </summary>
    static PointerEventData Ptr(PointerEventData.InputButton b = PointerEventData.InputButton.Left)
    {
        return new PointerEventData { button = b };
    }

    public override void Dispose()
    {
        // Input.touchCount and the global handler lists are static and outlive the test object, so
        // they are reset here.
        Input.touchCount = 0;
        OEventClick.OnAllClick.Clear();
        OEventPress.OnAllPress.Clear();
        base.Dispose();
    }

    [Fact]
    public void ClickFiltersButtonsTouchesAndBan()
    {
        var click = new GameObject("btn").AddComponent<OEventClick>();
        // The sender is compared with the component, which shows that OnClickEvent passes the
        // OEventClick itself.
        System.Action<OEventClick, PointerEventData> onClick = (s, e) => _log.Add("click:" + e.button + ":" + (s == click));
        click.OnClickEvent.Add(onClick);
        // The same handler is added twice and runs twice per click, so the list keeps duplicates.
        click.OnClickEvent.Add(onClick);
        click.OnClickEventBan.Add((s, e) => _log.Add("ban"));
        OEventClick.OnAllClick.Add(e => _log.Add("all"));
        IPointerClickHandler h = click;

        // Only the left click passes the default filter. Right and middle log nothing, not even
        // "all", so the button check comes before OnAllClick.
        h.OnPointerClick(Ptr());
        h.OnPointerClick(Ptr(PointerEventData.InputButton.Right));
        h.OnPointerClick(Ptr(PointerEventData.InputButton.Middle));
        Assert.Equal("all,click:Left:True,click:Left:True", string.Join(",", _log));

        _log.Clear();
        click.OnClickEvent.Remove(onClick);
        click.EnableRightButton = true;
        click.EnableLeftButton = false;
        // Left is now disabled and right enabled. The left click logs nothing, and the right click
        // logs "all" and nothing else, because the only click handler was removed.
        h.OnPointerClick(Ptr());
        h.OnPointerClick(Ptr(PointerEventData.InputButton.Right));
        Input.touchCount = 2;
        // Two touches without EnableMultipoint block the click completely.
        h.OnPointerClick(Ptr(PointerEventData.InputButton.Right));
        click.EnableMultipoint = true;
        click.IsUsingAction = false;
        // With IsUsingAction off, the click reaches OnAllClick and then OnClickEventBan, and not
        // OnClickEvent.
        h.OnPointerClick(Ptr(PointerEventData.InputButton.Right));
        Assert.Equal("all,click:Right:True,all,ban", string.Join(",", _log));

        _log.Clear();
        // Clear empties the component's own lists but not the static OnAllClick.
        click.Clear();
        h.OnPointerClick(Ptr(PointerEventData.InputButton.Right));
        Assert.Equal("all", string.Join(",", _log));
    }

    [Fact]
    public void PressRunsDownAndUpThroughFilter()
    {
        var press = new GameObject("p").AddComponent<OEventPress>();
        OEventPress.OnAllPress.Add((e, down) => _log.Add("all" + down));
        press.OnDownEvent.Add((s, e) => _log.Add("down"));
        press.OnUpEvent.Add((s, e) => _log.Add("up"));
        press.OnPressEvent.Add((s, e, down) => _log.Add("press" + down + (s == press)));
        IPointerDownHandler d = press;
        IPointerUpHandler u = press;

        // Left down and left up each run OnAllPress, then their own event, then OnPressEvent with
        // the down flag and the component as sender.
        d.OnPointerDown(Ptr());
        u.OnPointerUp(Ptr());
        // A middle-button down is filtered out, and so is the up made with three touches.
        d.OnPointerDown(Ptr(PointerEventData.InputButton.Middle));
        Input.touchCount = 3;
        u.OnPointerUp(Ptr());
        Assert.Equal("allTrue,down,pressTrueTrue,allFalse,up,pressFalseTrue", string.Join(",", _log));

        _log.Clear();
        Input.touchCount = 0;
        // Clear leaves only the static OnAllPress.
        press.Clear();
        d.OnPointerDown(Ptr());
        Assert.Equal("allTrue", string.Join(",", _log));
    }

    [Fact]
    public void DragDropPassScrollSelectForwardWithSender()
    {
        var g = new GameObject("ui");
        var drag = g.AddComponent<OEventDrag>();
        var drop = g.AddComponent<OEventDrog>();
        var pass = g.AddComponent<OEventPass>();
        var scroll = g.AddComponent<OEventScroll>();
        var sel = g.AddComponent<OEventSelect>();
        System.Action<string> add = n => _log.Add(n);
        // Unlike click and press, these events pass the GameObject as sender.
        drag.OnInitDragEvent.Add((s, e) => add("init" + (s == g)));
        drag.OnBeginEvent.Add((s, e) => add("begin"));
        drag.DragUpdateEvent.Add((s, e) => add("drag"));
        drag.OnEndEvent.Add((s, e) => add("end"));
        drop.OnDropEvent.Add((s, e) => add("drop" + (s == g)));
        pass.OnEnterEvent.Add((s, e) => add("enter"));
        pass.OnExitEvent.Add((s, e) => add("exit"));
        // OnPassEvent follows enter with inside true and follows exit with inside false.
        pass.OnPassEvent.Add((s, e, inside) => add("pass" + inside));
        scroll.OnScrollEvent.Add((s, e) => add("scroll" + e.scrollDelta.y));
        sel.OnSelectEvent.Add((s, e) => add("select" + (s == g)));
        sel.OnUpdateSelectedEvent.Add((s, e) => add("upd"));
        sel.OnMoveEvent.Add((s, e) => add("move" + e.moveVector.x));
        sel.OnSubmitEvent.Add((s, e) => add("submit"));
        sel.OnCancelEvent.Add((s, e) => add("cancel"));
        sel.OnDeselectEvent.Add((s, e) => add("deselect"));

        // 拖拽等不看按键
        var right = Ptr(PointerEventData.InputButton.Right);
        ((IInitializePotentialDragHandler)drag).OnInitializePotentialDrag(right);
        ((IBeginDragHandler)drag).OnBeginDrag(right);
        ((IDragHandler)drag).OnDrag(right);
        ((IEndDragHandler)drag).OnEndDrag(right);
        ((IDropHandler)drop).OnDrop(right);
        ((IPointerEnterHandler)pass).OnPointerEnter(right);
        ((IPointerExitHandler)pass).OnPointerExit(right);
        ((IScrollHandler)scroll).OnScroll(new PointerEventData { scrollDelta = new Vector2(0, -2) });
        // The select-family handlers take plain BaseEventData. Move takes AxisEventData, whose x
        // value is logged.
        var b = new BaseEventData();
        ((ISelectHandler)sel).OnSelect(b);
        ((IUpdateSelectedHandler)sel).OnUpdateSelected(b);
        ((IMoveHandler)sel).OnMove(new AxisEventData { moveVector = new Vector2(1, 0) });
        ((ISubmitHandler)sel).OnSubmit(b);
        ((ICancelHandler)sel).OnCancel(b);
        ((IDeselectHandler)sel).OnDeselect(b);
        // The expected order matches the call order, with each pass entry right after its enter or
        // exit.
        Assert.Equal("initTrue,begin,drag,end,dropTrue,enter,passTrue,exit,passFalse,scroll-2,selectTrue,upd,move1,submit,cancel,deselect", string.Join(",", _log));
    }
}
