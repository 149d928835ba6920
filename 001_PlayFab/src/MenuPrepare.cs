public class MenuPrepare : Menu
{
}
