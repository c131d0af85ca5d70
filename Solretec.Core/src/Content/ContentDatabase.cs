/*
 * Declares a private record nested in the partial content database class, bundling six
 * achievement-name strings into one value.
 */
using System.Text.Json;
using Solretec.Core.Activities;
using Solretec.Core.Content.Models;
using Solretec.Core.Skills;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    private sealed record SkillAchievementNames(
        string FirstAction, string Actions1000, string Actions10000,
        string Level50, string Level100, string Level120);
}
