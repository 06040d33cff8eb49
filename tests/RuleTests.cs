/*
 * Tests build GameData, Level and LevelBundle assets with ScriptableObject.CreateInstance and
 * check donut counting against objectives, star grading by flick count, star totals and level
 * copies. Test parallelization is off, so tests run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules the jobs rest on, through the assets as the game holds them.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Needs one chocolate and two strawberry donuts; starConditions are flick limits, given
    /// loosest to strictest in every call here.
    /// </summary>
    static Level MakeLevel(params int[] starConditions)
    {
        Level l = ScriptableObject.CreateInstance<Level>();
        l.objectives[(int)CREAMTYPE.CHOCOLATE] = 1;
        l.objectives[(int)CREAMTYPE.STRAWBERRY] = 2;
        l.starConditions = starConditions;
        return l;
    }

    [Fact]
    public void GameDataCountsTheOrder()
    {
        GameData gd = ScriptableObject.CreateInstance<GameData>();
        gd.SetLevel(MakeLevel(8, 5, 3));
        int raised = 0;
        gd.donutAdded.AddListener(() => raised++);

        gd.ResetCurrentLevel();
        Assert.Equal(new[] { 0, 1, 2, 0 }, gd.ldonut.ConvertAll(c => c.needed));

        gd.AddDonut(CREAMTYPE.CHOCOLATE);
        gd.AddDonut(CREAMTYPE.STRAWBERRY);
        // Type 7 is outside the four tracked slots, so the event still fires but no count changes.
        gd.AddDonut((CREAMTYPE)7);
        Assert.Equal(3, raised);
        Assert.Equal(new[] { 0, 1, 1, 0 }, gd.ldonut.ConvertAll(c => c.completed));
        Assert.False(gd.LevelCompleted());

        gd.AddDonut(CREAMTYPE.STRAWBERRY);
        Assert.True(gd.LevelCompleted());
    }

    /// <summary>
    /// With limits 8, 5, 3: six flicks earns S, five earns SS, three earns SSS.
    /// </summary>
    [Theory]
    [InlineData(6, COMPLETION.S)]
    [InlineData(5, COMPLETION.SS)]
    [InlineData(3, COMPLETION.SSS)]
    public void MarkCompletedGivesStarsByFlicks(int flicks, COMPLETION stars)
    {
        GameData gd = ScriptableObject.CreateInstance<GameData>();
        Level source = MakeLevel(8, 5, 3);
        Level selected = ScriptableObject.CreateInstance<Level>();
        selected.CpLevel(source);
        // GetLevel returns the asset the copy came from, so results land on source, not selected.
        gd.SetLevel(selected.GetLevel());
        gd.ResetCurrentLevel();
        for (int i = 0; i < flicks; i++)
            gd.CapsUsed();

        Assert.Equal(stars, gd.MarkCompleted());
        Assert.True(source.completed);
        Assert.Equal(stars, source.stars);
        Assert.False(selected.completed);

        // A replay with more flicks shows its own result; the level keeps its best.
        for (int i = 0; i < 9; i++)
            gd.CapsUsed();
        // Nine more flicks pass every limit, yet the grade stays S.
        Assert.Equal(COMPLETION.S, gd.MarkCompleted());
        Assert.Equal(stars, source.stars);
    }

    [Fact]
    public void BundleAddsStarsAndCopiesStayIndependent()
    {
        LevelBundle lb = ScriptableObject.CreateInstance<LevelBundle>();
        lb.levels = new System.Collections.Generic.List<Level> { MakeLevel(8, 5, 3), MakeLevel(8, 5, 3) };
        lb.levels[0].stars = COMPLETION.SSS;
        lb.levels[1].stars = COMPLETION.S;
        // SSS counts three and S one.
        Assert.Equal(4, lb.StarCount());

        Level copy = ScriptableObject.CreateInstance<Level>();
        copy.CpLevel(lb.levels[0]);
        // CpLevel copies the arrays, so these writes leave the bundle's level unchanged.
        copy.objectives[1] = 9;
        copy.starConditions[0] = 9;
        Assert.Equal(1, lb.levels[0].objectives[1]);
        Assert.Equal(8, lb.levels[0].starConditions[0]);
        Assert.Same(lb.levels[0], copy.GetLevel());
    }
}
