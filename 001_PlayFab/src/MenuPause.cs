public class MenuPause : Menu
{
}
