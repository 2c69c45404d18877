// The team equipment resources' namespace, imported by the team carousel.
namespace TeamDataResources.Equipment
{
}
