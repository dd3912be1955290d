/*
 * Each row rebuilds the scene, plays its lines in turn and checks each output for the matching
 * ';'-separated fragment. An empty fragment always matches, so a run of ';;' skips lines. In the
 * mouse row, a press at (400, 300) maps to world (0, 0), where the player's box is, so the later
 * drag to (460, 360) moves the player to (1, 1).
 */
using Xunit;
using static Program;

// Each row: lines played on the game's scene, and what each shows
public class GameTests
{
    // Full power, straight up
    const string Launch = "60;1 Fire1=1;";

    [Theory]
    [InlineData("61;30", "slider 1.00;slider 0.50")]
    [InlineData("90 Horizontal=1;1 Fire1=1", ";velocity (5.00, 0.00) launching True grabbing False | hands False/False False/False | slider hidden")]
    [InlineData(Launch + "10 Horizontal=1", ";;-30deg")]
    [InlineData(Launch + "5 Grab=1;15;1 Grab=1;9", ";;grabbing False |;;grabbing True | hands False/False True/True;player (0.00, 3.50)")]
    [InlineData(Launch + "20;1 Grab=1;30 Horizontal=1", ";;;;player (0.07, 3.25) 30deg")]
    [InlineData(Launch + "20;1 Grab=1;179;1", ";;;;grabbing True;grabbing False | hands False/False True/False")]
    [InlineData(Launch + "56;1 Grab=1;181", ";;;;velocity (0.00, 0.00) launching False grabbing True | hands True/True True/True | slider 0.")]
    [InlineData(Launch + "29;2", ";;camera (0.00, 0.00);camera (0.00, 5.17)")]
    [InlineData("1 mouse=700,300;1 mouse=460,360;1;1 mouse=400,300;1 mouse=460,360", ";player (0.00, 0.00);;;player (1.00, 1.00) 0deg z 0")]
    public void Plays(string lines, string shown)
    {
        // Build clears the engine first, so state never carries between rows.
        Build();
        string[] expected = shown.Split(';');
        foreach (string line in lines.Split(';'))
        {
            Assert.Contains(expected[0], Play(line));
            // There must be at least as many fragments as lines, or expected[0] throws once they
            // run out.
            expected = expected[1..];
        }
    }
}
