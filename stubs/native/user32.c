/* Stand-in for user32's MoveWindow under Mono: there is no Word window to move, so it moves
   nothing and returns false. */
int MoveWindow(int hWnd, int x, int y, int width, int height, int repaint)
{
	return 0;
}
