# -*- coding: utf-8 -*-
"""PointPickViewer 3D plot (called from clsPythonFunc through pythonnet).

The C# side sends the X labels, the series Ids (Y) and one row of intensities (Z) per series,
then calls SurfacePlot. The lists arrive as .NET List objects and are read by iterating them.
"""
import numpy as np

_xdata = []
_ydata = []
_zdata = []


def Set_xdata(values):
    global _xdata
    _xdata = [float(v) for v in values]


def Set_ydata(values):
    global _ydata
    _ydata = [float(v) for v in values]


def ResetCount():
    global _zdata
    _zdata = []


def Set_zdata(values):
    """Adds one row (one series); returns the number of rows so far."""
    _zdata.append([float(v) for v in values])
    return len(_zdata)


def SurfacePlot(zmin, zmax, mode, title, text_path, image_path, x_title, y_title, z_title):
    """Draws the collected grid; mode 2 is a wireframe, otherwise a surface.

    With image_path the figure is saved there and no window is shown; otherwise the call
    blocks until the window is closed. text_path is not used. The window is a Tk window of
    its own (not pyplot), because each plot runs on a new thread of the C# side.
    """
    from matplotlib.figure import Figure

    nx = min([len(_xdata)] + [len(r) for r in _zdata])
    x = np.array(_xdata[:nx])
    y = np.array(_ydata[:len(_zdata)])
    z = np.array([r[:nx] for r in _zdata])
    X, Y = np.meshgrid(x, y)

    fig = Figure(figsize=(10, 8))
    ax = fig.add_subplot(111, projection="3d")
    if mode == 2:
        ax.plot_wireframe(X, Y, z, linewidth=0.5)
    else:
        ax.plot_surface(X, Y, z, cmap="jet", vmin=zmin, vmax=zmax, linewidth=0)
    if zmin < zmax:
        ax.set_zlim(zmin, zmax)
    ax.set_xlabel(x_title)
    ax.set_ylabel(y_title)
    ax.set_zlabel(z_title)

    if image_path:
        fig.savefig(image_path)
    else:
        import tkinter
        from matplotlib.backends.backend_tkagg import FigureCanvasTkAgg, NavigationToolbar2Tk
        root = tkinter.Tk()
        root.wm_title(title)
        canvas = FigureCanvasTkAgg(fig, master=root)
        NavigationToolbar2Tk(canvas, root)
        canvas.get_tk_widget().pack(fill="both", expand=True)
        root.mainloop()
    return 0
