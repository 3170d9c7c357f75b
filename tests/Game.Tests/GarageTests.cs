using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    [Fact]
    public void G1_HoverNamesThePartAndShowsTheClickCursor()
    {
        Load(1);
        Do("point Radiator");
        Assert.Equal("Hover: Radiator;", Get<Text>("HoverText").text);
        Assert.Equal("CursorClick", Cursor.current.name);
        Do("mouse 5 700");
        Assert.Equal("Hover:None", Get<Text>("HoverText").text);
        Assert.Equal("CursorDefault", Cursor.current.name);
    }
}
