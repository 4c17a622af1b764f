namespace Jalteren.VisiHelpers.MSVisio
{
}
