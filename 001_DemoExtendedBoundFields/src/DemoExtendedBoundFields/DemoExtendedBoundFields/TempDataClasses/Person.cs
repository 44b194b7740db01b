/*
 * Plain data holder for a person's first and last names.
 */
namespace DemoExtendedBoundFields.TempDataClasses
{
    public class Person
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
