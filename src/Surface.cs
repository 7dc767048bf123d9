// Kind of ground a SurfaceType marks for footsteps: the kinds of MaterialType.MaterialTypeEnum, under the name SurfaceType uses.
global using Surface = MaterialType.MaterialTypeEnum;
