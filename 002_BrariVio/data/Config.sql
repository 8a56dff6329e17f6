-- Hardware catalogue of BrariVio; the build turns it into Config.sdf (an SQLite file) beside the program.
CREATE TABLE materials (material_name NVARCHAR(50) NOT NULL, attenuation FLOAT NOT NULL);
CREATE TABLE devices (device_id INT PRIMARY KEY, product_id NVARCHAR(6) NOT NULL, name NVARCHAR(50) NOT NULL, picture IMAGE);
CREATE TABLE radios (device_id INT NOT NULL, radio INT NOT NULL);
CREATE TABLE tuners (product_id INT NOT NULL, sub_product_id INT NOT NULL, is_support INT NOT NULL, transmit_channel INT NOT NULL, frequency INT NOT NULL);
CREATE TABLE radio_tuners (device_id INT NOT NULL, radio INT NOT NULL, tuner_id INT NOT NULL, frequency INT NOT NULL);
CREATE TABLE antennas (device_id INT NOT NULL, tuner_id INT NOT NULL, orientation NVARCHAR(1) NOT NULL, direction FLOAT NOT NULL, gain FLOAT NOT NULL);
CREATE TABLE applications (name NVARCHAR(50) PRIMARY KEY, sensitivity FLOAT NOT NULL, power FLOAT NOT NULL, overlap FLOAT NOT NULL, orientation NVARCHAR(20) NOT NULL, builtin BIT NOT NULL);
CREATE TABLE marker (identification INT NOT NULL, position FLOAT NOT NULL, color NVARCHAR(30) NOT NULL);

-- Typical loss of one wall at 2.4 GHz (dB); row order is the material index (at most 10).
INSERT INTO materials VALUES ('Wood wall', 3.5), ('Wood door', 2.8), ('Brick wall', 8), ('Drywall', 3.2),
  ('Block wall', 6), ('Concrete wall', 12), ('Clear glass', 2.5), ('Coated glass', 10), ('Cubicle panel', 1.5);

-- device_id runs 1 to 11 in row order; product_id is the six-character prefix of a controller's wtp id.
INSERT INTO devices VALUES (1, 'GAP11C', 'GaldaviaAP 11C', NULL), (2, 'GAP221', 'GaldaviaAP 221C', NULL), (3, 'GAP320', 'GaldaviaAP 320C', NULL),
  (4, 'GAP210', 'GaldaviaAP 210B', NULL), (5, 'GP223C', 'GaldaviaAP 223C', NULL), (6, 'GP223E', 'GaldaviaAP 223E', NULL),
  (7, 'GAP23J', 'GaldaviaAP 23JE', NULL), (8, 'GAP321', 'GaldaviaAP 321C', NULL), (9, 'GAP421', 'GaldaviaAP 421E', NULL),
  (10, 'GAP422', 'GaldaviaAP 422E', NULL), (11, 'GAP423', 'GaldaviaAP 423E', NULL);
INSERT INTO radios VALUES (1, 1), (2, 1), (2, 2), (3, 1), (3, 2), (4, 1), (5, 1), (5, 2), (6, 1), (6, 2),
  (7, 1), (7, 2), (8, 1), (8, 2), (9, 1), (9, 2), (10, 1), (10, 2), (11, 1), (11, 2);
INSERT INTO radio_tuners VALUES (1, 1, 1, 2400), (1, 1, 2, 5500),
  (2, 1, 1, 2400), (2, 1, 2, 5500), (2, 2, 3, 2400),
  (3, 1, 1, 2400), (3, 1, 2, 5500), (3, 2, 3, 5500),
  (4, 1, 1, 2400), (4, 1, 2, 5500),
  (5, 1, 1, 2400), (5, 1, 2, 5500), (5, 2, 3, 5500),
  (6, 1, 1, 2400), (6, 1, 2, 5500), (6, 2, 3, 5500),
  (7, 1, 1, 2400), (7, 1, 2, 5500), (7, 2, 3, 5500),
  (8, 1, 1, 2400), (8, 1, 2, 5500), (8, 2, 3, 5500),
  (9, 1, 1, 2400), (9, 1, 2, 5500), (9, 2, 3, 5500),
  (10, 1, 1, 2400), (10, 1, 2, 5500), (10, 2, 3, 5500),
  (11, 1, 1, 2400), (11, 1, 2, 5500), (11, 2, 3, 5500);
INSERT INTO tuners SELECT DISTINCT device_id, 801, 1, 0, frequency FROM radio_tuners;

-- Dipole-like patterns every 30 degrees: near-omni H plane, E plane with nulls at 0 and 180; +2 dB at 5.5 GHz.
INSERT INTO antennas SELECT t.device_id, t.tuner_id, p.column1, p.column2, p.column3 + CASE t.frequency WHEN 5500 THEN 2 ELSE 0 END
FROM radio_tuners t, (VALUES ('H', 0, 2), ('H', 30, 1.6), ('H', 60, 1.2), ('H', 90, 1.8), ('H', 120, 2.2), ('H', 150, 1.5), ('H', 180, 0.8),
  ('H', 210, 1.4), ('H', 240, 2), ('H', 270, 1.7), ('H', 300, 1.1), ('H', 330, 1.9), ('H', 360, 2),
  ('E', 0, -25), ('E', 30, -4), ('E', 60, 0.8), ('E', 90, 2), ('E', 120, 0.8), ('E', 150, -4), ('E', 180, -25),
  ('E', 210, -4), ('E', 240, 0.8), ('E', 270, 2), ('E', 300, 0.8), ('E', 330, -4), ('E', 360, -25)) p;

-- Auto-planner profiles: sensitivity dBm, power dBm EIRP, overlap 0..2.
INSERT INTO applications VALUES ('Data', -70, 12, 1, 'Lateral', 1), ('Voice', -67, 14, 1.5, 'Lateral', 1),
  ('Location', -75, 16, 2, 'Vertical', 1), ('Warehouse', -72, 20, 1, 'Vertical', 0);

-- Gradients by identification; positions 0 and 1 are the end markers.
INSERT INTO marker VALUES (1, 0, 'Red'), (1, 0.5, 'Yellow'), (1, 1, 'Lime'),
  (2, 0, 'Blue'), (2, 0.25, 'Cyan'), (2, 0.5, 'Lime'), (2, 0.75, 'Yellow'), (2, 1, 'Red'),
  (3, 0, 'Black'), (3, 1, 'White');
