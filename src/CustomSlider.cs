// blindMenuControl's sliders (CustomSlider) are the same slider record as the options menu's
// CustomVideoSlider: the one class serves both names.
global using CustomSlider = CustomVideoSlider;
