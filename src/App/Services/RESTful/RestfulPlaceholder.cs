/*
 * Declares an empty class in App.Services.RESTful with no members or behavior.
 */
namespace App.Services.RESTful
{
    class RestfulPlaceholder
    {
    }
}
