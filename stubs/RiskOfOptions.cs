/*
 * Stand-in for the options menu mod (RiskOfOptions): one option of the menu, with only the members
 * that src/ patches. The menu shows an option's name and description as they are.
 */
namespace RiskOfOptions.Options
{
    public class BaseOption
    {
        public BaseOption(string category, string name, string description)
        {
            Category = category;
            Name = name;
            Description = description;
        }

        public string Category { get; }

        public string Name { get; }

        public string Description { get; }

        public string GetLocalizedName() => Name;

        public string GetLocalizedDescription() => Description;
    }
}
