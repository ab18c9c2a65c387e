public delegate void ButtonClicked();
